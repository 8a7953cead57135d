/*
 * Language picker. Show stores the callback, starts at the active language and shows the screen.
 * Update steps through the languages on left or right, and on confirm it applies the choice, hides
 * the screen and calls the callback once.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Lists the languages LocalizationManager knows; left and right move the choice, confirm sets
/// it, hides the screen and calls back.
/// </summary>
public class ChooseLanguageScreen : MonoBehaviour
{
    public TextMeshProUGUI languageText;
    public Image flag;

    int index;
    /// <summary>
    /// Non-null only between Show and confirm; while it is null, Update ignores all input.
    /// </summary>
    Action onChosen;

    public void Show(Action onChosen)
    {
        this.onChosen = onChosen;
        index = LocalizationManager.ActiveLanguageIndex;
        gameObject.SetActive(true);
        UpdateChoice();
    }

    void UpdateChoice()
    {
        languageText.text = LocalizationManager.languageSource.mSource.mLanguages[index].Name;
        flag.sprite = LocalizationManager.GetFlag(index);
    }

    void Update()
    {
        if (onChosen == null || AsftuStatic.NeedToPauseGame) return;
        var joy = InputManager.instance.spacejoy;
        if (joy.Left.WasPressed || joy.Right.WasPressed)
        {
            int count = LocalizationManager.NumberOfLanguage;
            // Adding count - 1 steps back without going below zero: with 3 languages, index 0
            // becomes (0 + 2) % 3 = 2.
            index = (index + (joy.Left.WasPressed ? count - 1 : 1)) % count;
            UpdateChoice();
        }
        else if (joy.Confirm.WasPressed)
        {
            LocalizationManager.SetActiveLanguage(index);
            // The field is cleared before the callback runs, so a callback that calls Show again
            // keeps its new callback.
            Action done = onChosen;
            onChosen = null;
            gameObject.SetActive(false);
            done();
        }
    }
}
