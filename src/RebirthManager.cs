using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Animates the falling character through two checkpoints and shows credit lines one at a time as
/// it passes fixed heights.
/// </summary>
public class RebirthManager : MonoBehaviour
{
    int atmaFlyState = 0;
    public Animator atmaFlyAnimator;
    public Transform checkPoint1;
    public Transform checkPoint2;

    public List<TextMeshPro> textList;

    List<string> creditTextList = new List<string>() { "studio", "producer", "artDirector", "story", "additionalWriting", "artist", "gameDesign", "programming", "audio", "editor", "localization" };
    public float creditTextStartPosY = -1;
    public float creditTextDeltaY = -2;
    public float creditTextDeltaDisappearY = 2;
    public Transform creditTextContainer;
    public TextMeshProUGUI creditTextLeftPrefab;
    public TextMeshProUGUI creditTextRightPrefab;

    void Awake()
    {
        // Every text starts fully transparent.
        for (int i = 0; i < textList.Count; i++)
        {
            Color c = textList[i].color;
            c.a = 0;
            textList[i].color = c;
        }
        creditTextLeftPrefab.gameObject.SetActive(false);
        creditTextRightPrefab.gameObject.SetActive(false);
    }

    int textIndex = 0;
    TextMeshProUGUI lastText;
    float nextTargetYForDisappear;
	void Update ()
    {
        // The states only move forward, so each animation plays once, even if the character rises
        // again.
        if (atmaFlyState == 0)
        {
            if (atmaFlyAnimator.transform.position.y <= checkPoint1.transform.position.y)
            {
                atmaFlyAnimator.Play("white");
                atmaFlyState++;
            }
        }
        else if (atmaFlyState == 1)
        {
            if (atmaFlyAnimator.transform.position.y <= checkPoint2.transform.position.y)
            {
                atmaFlyAnimator.Play("ball");
                atmaFlyState++;
            }
        }

        if(textIndex < creditTextList.Count)
        {
            // Line 0 uses a step of 6 and the other lines use creditTextDeltaY. With start -1 and
            // delta -2, line 0 appears once the character is below -1, and line 3 below -7.
            float step = textIndex == 0 ? 6 : creditTextDeltaY;
            if (atmaFlyAnimator.transform.position.y - 0.3f <= creditTextStartPosY + step * textIndex)
            {
                // The first and last credit lines (indexes 0 and 10) stay on screen for 3.5 units
                // of fall; the others use creditTextDeltaDisappearY; a line fades sooner if the
                // next one appears first.
                nextTargetYForDisappear = atmaFlyAnimator.transform.position.y - (textIndex == 0 || textIndex == 10 ? 3.5f : creditTextDeltaDisappearY);
                // Even lines use the right-side prefab and odd lines the left.
                TextMeshProUGUI prefab = textIndex % 2 == 0 ? creditTextRightPrefab : creditTextLeftPrefab;
                TextMeshProUGUI newText = Instantiate(prefab, creditTextRightPrefab.transform.parent);
                newText.text = LocalizationManager.GetLocalizedValue("RebirthSite/" + creditTextList[textIndex]);
                newText.gameObject.SetActive(true);
                newText.DOFade(1, 0.8f);
                newText.transform.parent = creditTextRightPrefab.transform.parent;
                // A line still shown when the next one appears fades out now.
                if (lastText != null)
                {
                    lastText.transform.parent = creditTextContainer;
                    lastText.DOFade(0, 2.7f);
                }
                lastText = newText;
                textIndex++;
            }
        }

        // The newest line fades at its fade point; an older one has faded when the next appeared.
        if(atmaFlyAnimator.transform.position.y - 0.3f <= nextTargetYForDisappear)
        {
            if (lastText != null)
            {
                lastText.transform.parent = creditTextContainer;
                lastText.DOFade(0, 2.7f);
                lastText = null;
            }
        }

        // Moves the container of fading lines to this object's screen position, so they follow it
        // while they fade.
        creditTextContainer.transform.position = Camera.main.WorldToScreenPoint(transform.position);
    }
}
