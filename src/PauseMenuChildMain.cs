/*
 * Top-level pause list with four navigable options: resume, settings, main menu and exit, moved
 * through by the base vertical list. Save, load and history are hidden at Init. Opening shows the
 * main-menu option only while in game and sets the localized title and bottom legends. ClickOption
 * routes each option to its action; main menu and exit first ask through the shared popup, whose
 * yes callbacks are BackToMenu and ExitGame.
 */
using UnityEngine;
using com.alvaren.asftu;

public class PauseMenuChildMain : PauseMenuChildVerticalList
{
    public PauseMenuButtonUI resumeOption;
    public PauseMenuButtonUI saveOption;
    public PauseMenuButtonUI loadOption;
    public PauseMenuButtonUI settingsOption;
    public PauseMenuButtonUI historyOption;
    public PauseMenuButtonUI mainMenuOption;
    public PauseMenuButtonUI exitOption;

    protected override void InitOverride()
    {
        saveOption.gameObject.SetActive(false);
        loadOption.gameObject.SetActive(false);
        historyOption.gameObject.SetActive(false);

        // Only these four buttons are in the navigation array; ClickOption still has branches for
        // the hidden ones if a caller passes them directly.
        this.optionArr = new PauseMenuButtonUI[] { resumeOption, settingsOption, mainMenuOption, exitOption };

        for (int i = 0; i < optionArr.Length; i++)
        {
            // Cursors start hidden; showing one is left to the base list's selection.
            optionArr[i].menuCursor.gameObject.SetActive(false);
        }
    }

    protected override void OpenOverride(bool reset = true)
    {
        mainMenuOption.gameObject.SetActive(AsftuStatic.IsIngame);

        pauseMenu.SetTitleText(LocalizationManager.GetLocalizedValue("Global/paused"));
        pauseMenu.ShowBottomButtonLegend(ButtonLegendManager.KeyCode.Cancel, LocalizationManager.GetLocalizedValue("Global/back"));
        pauseMenu.ShowBottomButtonLegend(ButtonLegendManager.KeyCode.Confirm, LocalizationManager.GetLocalizedValue("Global/select"));
        pauseMenu.SetBackButtonVisibility(false);
        // The base class runs after the title and legends are set.
        base.OpenOverride(reset);
    }

    public override void InputConfirm()
    {
        ClickOption(currentOption);
    }

    public override void ClickOption(PauseMenuButtonUI option)
    {
        if (option == resumeOption)
        {
            // Resume goes through the deferred Close, so time restarts in LateUpdate.
            pauseMenu.Close();
        }
        else if (option == saveOption)
        {
            pauseMenu.childSaveLoad.OpenSave();
        }
        else if (option == loadOption)
        {
            pauseMenu.childSaveLoad.OpenLoad();
        }
        else if (option == settingsOption)
        {
            pauseMenu.childSettings.Open(true);
        }
        else if (option == historyOption)
        {
            pauseMenu.childHistory.Open(true);
        }
        else if (option == mainMenuOption)
        {
            // The yes callback BackToMenu runs only if the player confirms; choosing no leaves the
            // menu open.
            pauseMenu.popup.Show(LocalizationManager.GetLocalizedValue("Global/backToMainMenuConfirmationDialog"), null, LocalizationManager.GetLocalizedValue("Global/yes"), BackToMenu, LocalizationManager.GetLocalizedValue("Global/no"));
        }
        else if (option == exitOption)
        {
            pauseMenu.popup.Show(LocalizationManager.GetLocalizedValue("Global/exitToDesktopConfirmationDialog"), null, LocalizationManager.GetLocalizedValue("Global/yes"), ExitGame, LocalizationManager.GetLocalizedValue("Global/no"));
        }
    }

    public override void InputCancel()
    {
        pauseMenu.Close();
    }

    protected void ExitGame()
    {
        Application.Quit();
    }
    protected void BackToMenu()
    {
        // Loads MainMenu with no fade and closes the player's interaction menu. The pause menu
        // then closes and resets time scale in LateUpdate, unless a pause is still needed.
        SceneLoad.MoveScene(
            new SceneLoad.SceneLoadSetting { sceneName = "MainMenu",
            fadeType = SceneLoad.SceneLoadFadeType.None });

        //プレイヤーのインタラクションメニューを閉じる
        PlayerController.instance.interactionMenu.Close();

        pauseMenu.Close();
    }

}
