/*
 * Static, game-wide state and helpers: an initialization flag, in-game and pause flags, the
 * current SessionData, and an optional platform override that decides which platform's button
 * icons are used. NeedToPauseGame is not stored; it is worked out on each read from the open state
 * of three menus.
 */
using com.alvaren.asftu;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class AsftuStatic
{
    public enum Platform
    {
        Pc,
        Playstation,
        Xbox,
        NintendoSwitch
    }

    private static bool hasInitialized;

    public static bool HasInitialized
    {
        get { return hasInitialized; }
    }

    private static bool gameIsPaused = false;
    private static bool isIngame = true;
    /// <summary>
    /// Indexed by chapter number, with eight entries covering chapters 0 to 7.
    /// </summary>
    public static string[] CHAPTER_TITLE = { 
        "chapter 0", 
        "chapter 1",
        "chapter 2", 
        "chapter 3",
        "chapter 4",
        "chapter 5",
        "chapter 6",
        "chapter 7"
        };
    public static bool GameIsPaused
    {
        get
        {
            return gameIsPaused;
        }
    }
    public static bool IsIngame
    {
        get { return isIngame; }
        set { isIngame = value; }
    }

    public static void SetInitialized()
    {
        Debug.Log("Initialized");
        hasInitialized = true;
    }

    /// <summary>
    /// True while the pause menu, the player's interaction menu or the book menu is open. It reads
    /// all three singleton instances, so each must exist when this is read.
    /// </summary>
    public static bool NeedToPauseGame
    {
        get
        {
            return PauseMenu.Instance.isOpen || PlayerController.instance.interactionMenu.IsOpen || BookMenuUI.Instance.IsOpen;
        }
    }


    static SessionData currentSessionData;
    public static SessionData CurrentSessionData { get => currentSessionData; set => currentSessionData = value; }

    /// <summary>
    /// Does nothing when PlayerController.instance is null.
    /// </summary>
    public static void SetPlayerControl(bool enable)
    {
        if (PlayerController.instance != null)
        {
            PlayerController.instance.SetControllable(enable);
        }
    }

    /// <summary>
    /// Resets the global flowchart, with both flags true, and the dynamic camera. Only when
    /// resetSessionData is true is the session data replaced by a fresh SessionData; otherwise the
    /// collected progress stays.
    /// </summary>
    public static void ResetGame(bool resetSessionData)
    {
        GlobalFlowchart.GetFlowchart().Reset(true, true);

        DynamicCamera.instance.Reset();

        if (resetSessionData)
        {
            currentSessionData = new SessionData();
        }
    }

    /// <summary>
    /// Null means no override, and GetCurrentPlatform then reports Pc.
    /// </summary>
    public static Platform? overridePlatform = null;

    public static Platform GetCurrentPlatform()
    {
        if (overridePlatform == null)
        {
            return Platform.Pc;
        }
        else
        {
            return (Platform)overridePlatform;
        }
    }

    /// <summary>
    /// Each call moves the override one step. Null and NintendoSwitch both go to Pc, then Pc goes
    /// to Playstation, Playstation to Xbox and Xbox to NintendoSwitch. Once set, the override never
    /// returns to null.
    /// </summary>
    public static void SwitchPlatformType()
    {
        if (overridePlatform == null)
        {
            overridePlatform = Platform.Pc;
        }
        else if (overridePlatform == Platform.Pc)
        {
            overridePlatform = Platform.Playstation;
        }
        else if (overridePlatform == Platform.Playstation)
        {
            overridePlatform = Platform.Xbox;
        }
        else if (overridePlatform == Platform.Xbox)
        {
            overridePlatform = Platform.NintendoSwitch;
        }
        else if (overridePlatform == Platform.NintendoSwitch)
        {
            overridePlatform = Platform.Pc;
        }
    }

    public const int LOG_DIALOG_LIMIT = 50;
}
