/*
 * Builds a list of distinct screen sizes that are at least 640x360 and close to 16:9, then applies
 * the saved choice or the largest size and records the chosen index in AsftuSaveManager's main
 * data. All state is static, so InitResolution must run before ChangeResolution or
 * FindLargestIndexResolution, because both read the list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ResolutionManager
{
    public const float TARGET_ASPECT_RATIO = 16F / 9F;

    static bool hasInitialized = false;
    public static bool HasInitialized { get { return hasInitialized; } }

    static List<Resolution> resolutions;
    public static List<Resolution> Resolutions { get { return resolutions; } }
    public static int indexResolution;

    public static void InitResolution()
    {
        
        resolutions = GetScreenResolutions();

        
        // A saved index that is zero or more is reused; one past the end of the list wraps to 0 in
        // ChangeResolution, and a negative one selects the largest size.
        if (AsftuSaveManager.Instance.mainData.resolutionIndex >= 0)
        {
            indexResolution = AsftuSaveManager.Instance.mainData.resolutionIndex;
        }
        else
        {
            indexResolution = FindLargestIndexResolution();
        }

        // ChangeResolution also saves the main data, so startup rewrites MainData.sav.
        ChangeResolution(indexResolution);

        hasInitialized = true;
    }

    static List<Resolution> GetScreenResolutions()
	{
        Resolution[] supportedResArr = Screen.resolutions;
        List<Resolution> suitableRes = new List<Resolution>();

        List<Resolution> checkedRes = new List<Resolution>();
        Resolution resToCheck;
        for (int i = 0; i < supportedResArr.Length; i++)
        {
            resToCheck = supportedResArr[i];
            // Duplicates are matched by width and height only, so the same size at several refresh
            // rates is kept once, as its first listed entry.
            if (!CheckIfResolutionHasExist(checkedRes, resToCheck))
            {
                checkedRes.Add(resToCheck);

                // Sizes below the minimum are still recorded in checkedRes, so they return in the
                // fallback list.
                if (resToCheck.width < 640 || resToCheck.height < 360)
                {
                    continue;
                }

                if (CheckSupportedAspectRatio(resToCheck.width, resToCheck.height))
                {
                    suitableRes.Add(resToCheck);
                }
            }
        }

        // When no size passes the filters, every distinct size is returned, so the list is empty
        // only if Screen.resolutions is.
        if(suitableRes.Count > 0)
        {
            return suitableRes;
        }
        else
        {
            return checkedRes;
        }
	}

    static bool CheckIfResolutionHasExist(List<Resolution> resList, Resolution target)
    {
        Resolution item;
        for (int i = 0; i < resList.Count; i++)
        {
            item = resList[i];
            if (item.width == target.width && item.height == target.height)
            {
                return true;
            }
        }
        return false;
    }

    public static void ChangeResolution(int indexRes)
	{
        // The index wraps so callers can step by one in either direction: with 3 entries, -1
        // becomes 2 and 3 becomes 0.
        if (indexRes < 0)
        {
            indexRes = resolutions.Count - 1;
        }
        else if (indexRes >= resolutions.Count)
        {
            indexRes = 0;
        }

        indexResolution = indexRes;

        Resolution res = resolutions[indexResolution];
        // The current fullscreen mode is kept.
        Screen.SetResolution(res.width, res.height, Screen.fullScreen);

        AsftuSaveManager.Instance.mainData.resolutionIndex = indexResolution;
        AsftuSaveManager.Instance.SaveMainData();
    }

    public static int FindLargestIndexResolution()
    {
        int lIndex = 0;
        int largestRes = 0;

        Resolution item;
        int tmpRes;
        // Compares by pixel area, for example 1920x1080 (2073600) over 1280x720 (921600); with a
        // strict comparison on a reverse scan, the higher index wins a tie.
        for (int i = resolutions.Count - 1; i >= 0; i--)
        {
            item = resolutions[i];
            tmpRes = item.width * item.height;
            if(tmpRes > largestRes)
            {
                largestRes = tmpRes;
                lIndex = i;
            }
        }

        return lIndex;
    }

    public static bool CheckIfNeedToShowBorder()
	{
        // A border is needed when the current window size falls outside the accepted aspect band.
        return !CheckSupportedAspectRatio(Screen.width, Screen.height);
	}

    public static bool CheckSupportedAspectRatio(int width, int height)
    {
        float sampleAspectRatio = width / (float)height;
        // Both bounds are exclusive: 1920x1080 (about 1.778) passes, while 1280x800 (exactly 1.6)
        // and 4:3 (about 1.333) fail.
        return sampleAspectRatio > 1.6F && sampleAspectRatio < 1.78F;
    }

    public static float GetCurrentAspectRatio()
	{
        // This reads the display's current mode, whereas CheckIfNeedToShowBorder uses Screen.width
        // and Screen.height.
        Resolution currentResolution = Screen.currentResolution;
        return currentResolution.width / (float)currentResolution.height;
	}
}
