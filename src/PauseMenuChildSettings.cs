/*
 * Runs the settings page of the pause menu. It builds the list of selectable rows, shows each
 * row's current value, and turns left/right input on the selected row into changes of language,
 * resolution, display mode, sound volume or music volume. Each change is applied at once through
 * ResolutionManager, LocalizationManager, Screen or the FMOD buses, and volume and language
 * changes are written to the main save data right away. The inherited vertical-list code moves the
 * selection through optionArr, and the UpdateOption here also switches each row's highlight arrow.
 * OpenOverride rebuilds the row list on every open, depending on whether a game is in progress.
 */
using com.alvaren.asftu;
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PauseMenuChildSettings : PauseMenuChildVerticalList
{
    /// <summary>
    /// Each settings row pairs a selectable button with a value display. Language, resolution,
    /// display mode and rumble use a text; the two volumes use a bar image whose width shows the
    /// level.
    /// </summary>
    public PauseMenuButtonSettingsUI languageOption;
    public TextMeshProUGUI languageValueOption;
    public PauseMenuButtonSettingsUI resolutionOption;
    public TextMeshProUGUI resolutionValueOption;
    public PauseMenuButtonSettingsUI displayOption;
    public TextMeshProUGUI displayValueOption;
    public PauseMenuButtonSettingsUI soundOption;
    public Image soundBarOption;
    public PauseMenuButtonSettingsUI musicOption;
    public Image musicBarOption;
    public PauseMenuButtonSettingsUI rumbleOption;
    public TextMeshProUGUI rumbleOptionOption;
    /// <summary>
    /// Resets every setting to its default when passed to ClickOption.
    /// </summary>
    public PauseMenuButtonUI defaultOption;

    float soundVolume;
    float musicVolume;

    protected override void InitOverride()
    {
        // The rumble and default rows start hidden and are never put into optionArr, so the cursor
        // does not land on them.
        rumbleOption.gameObject.SetActive(false);
        defaultOption.gameObject.SetActive(false);
        // A provisional list, used only to switch off every row's cursor and arrow. OpenOverride
        // replaces it on each open.
        optionArr = new PauseMenuButtonUI[]{
            languageOption, 
            resolutionOption,
            displayOption,
            soundOption,
            musicOption
        };
        foreach (PauseMenuButtonUI option in optionArr)
        {
            option.menuCursor.gameObject.SetActive(false);
            PauseMenuButtonSettingsUI s = option as PauseMenuButtonSettingsUI;
            if (s != null)
            {
                s.highlightArrow.gameObject.SetActive(false);
            }
        }
    }

    protected override void OpenOverride(bool reset = true)
    {
        // Resolution data must exist before RefreshResolutionValue indexes
        // ResolutionManager.Resolutions below.
        if(!ResolutionManager.HasInitialized)
        {
            ResolutionManager.InitResolution();
        }
        RefreshLanguageValue();
        RefreshDisplayValue();
        RefreshResolutionValue();
        RefreshVolumeBar(soundBarOption, AsftuSaveManager.Instance.mainData.masterSoundVolume);
        RefreshVolumeBar(musicBarOption, AsftuSaveManager.Instance.mainData.masterMusicVolume);
        RefreshRumbleValue();
        // The index is zeroed even when reset is false, so the cursor always starts on the first
        // row of the list built below.
        indexOption = 0;
        // Language can only be changed outside gameplay. In game the row is hidden and left out of
        // the list, so index 0 becomes the resolution row.
        languageOption.gameObject.SetActive(!AsftuStatic.IsIngame);
        if(AsftuStatic.IsIngame)
        {
            optionArr = new PauseMenuButtonUI[]{
                resolutionOption,
                displayOption,
                soundOption,
                musicOption
            };
        } else
        {
            optionArr = new PauseMenuButtonUI[]{
                languageOption,
                resolutionOption,
                displayOption,
                soundOption,
                musicOption
            };
        }

        pauseMenu.SetTitleText(LocalizationManager.GetLocalizedValue("Global/settings"));
        pauseMenu.ShowBottomButtonLegend(ButtonLegendManager.KeyCode.Cancel, LocalizationManager.GetLocalizedValue("Global/back"));
        pauseMenu.ShowBottomButtonLegend(ButtonLegendManager.KeyCode.Confirm, LocalizationManager.GetLocalizedValue("Global/select"));
        pauseMenu.SetBackButtonVisibility(true);
        // Called last so that the base UpdateOption works on the list just built.
        base.OpenOverride(reset);
    }

    /// <summary>
    /// Besides moving the cursor, this hides the previous row's highlight arrow and shows the new
    /// row's arrow. Plain PauseMenuButtonUI rows have no arrow, which is why the casts are needed.
    /// </summary>
    protected override void UpdateOption()
    {
        if (currentOption != null)
        {
            currentOption.menuCursor.gameObject.SetActive(false);
            PauseMenuButtonSettingsUI s = currentOption as PauseMenuButtonSettingsUI;
            if(s != null)
            {
                s.highlightArrow.gameObject.SetActive(false);
            }
        }
        currentOption = optionArr[indexOption];
        currentOption.menuCursor.gameObject.SetActive(true);
        PauseMenuButtonSettingsUI x = currentOption as PauseMenuButtonSettingsUI;
        if (x != null)
        {
            x.highlightArrow.gameObject.SetActive(true);
        }
    }

    public override void InputConfirm()
    {
        ClickOption(currentOption);
    }

    /// <summary>
    /// Only defaultOption does anything here. Other rows ignore confirm and are changed with left
    /// and right.
    /// </summary>
    public override void ClickOption(PauseMenuButtonUI option)
    {
        if(option == defaultOption)
        {
            // The defaults are the largest resolution, fullscreen, both volumes at 1 and rumble
            // on. Music volume also drives the ambience bus, as in ChangeMusicVolume.
            ResolutionManager.ChangeResolution(ResolutionManager.FindLargestIndexResolution());
            StartCoroutine(DoChangeDisplay(true));

            AsftuSaveManager.Instance.mainData.masterSoundVolume = 1;
            AsftuSaveManager.Instance.mainData.masterMusicVolume = 1;
            FMODSounds.Instance.ChangeVolume(FMODSounds.Instance.soundBus, AsftuSaveManager.Instance.mainData.masterSoundVolume);
            FMODSounds.Instance.ChangeVolume(FMODSounds.Instance.musicBus, AsftuSaveManager.Instance.mainData.masterMusicVolume);
            FMODSounds.Instance.ChangeVolume(FMODSounds.Instance.ambnBus, AsftuSaveManager.Instance.mainData.masterMusicVolume);
            
            AsftuSaveManager.Instance.mainData.rumble = true;
            AsftuSaveManager.Instance.SaveMainData();
            RefreshLanguageValue();
            // At this point Screen may still report the old mode; DoChangeDisplay refreshes this
            // label again one frame later.
            RefreshDisplayValue();
            RefreshResolutionValue();
            RefreshVolumeBar(soundBarOption, AsftuSaveManager.Instance.mainData.masterSoundVolume);
            RefreshVolumeBar(musicBarOption, AsftuSaveManager.Instance.mainData.masterMusicVolume);
            RefreshRumbleValue();
        }
    }

    public override void InputLeft()
    {
        if (currentOption == languageOption)
        {
            ChangeLanguage(-1);
        } else if(currentOption == resolutionOption)
        {
            // The index is passed without a bounds check here, so it can be -1 or one past the
            // last resolution.
            ResolutionManager.ChangeResolution(ResolutionManager.indexResolution - 1);
            RefreshResolutionValue();
        }
        else if (currentOption == displayOption)
        {
            // Left and right both flip the display mode, since it has only two states.
            StartCoroutine(DoChangeDisplay(!Screen.fullScreen));
        }
        else if (currentOption == soundOption)
        {
            // Volume moves in steps of 0.1 and is clamped to 0–1, so ten presses go from silent to
            // full.
            ChangeSFXVolume(-0.1f);
        }
        else if (currentOption == musicOption)
        {
            ChangeMusicVolume(-0.1f);
        }
        else if (currentOption == rumbleOption)
        {
            ChangeRumble();
        }
    }

    public override void InputRight()
    {
        if (currentOption == languageOption)
        {
            ChangeLanguage(1);
        }
        else if (currentOption == resolutionOption)
        {
            ResolutionManager.ChangeResolution(ResolutionManager.indexResolution + 1);
            RefreshResolutionValue();
        }
        else if (currentOption == displayOption)
        {
            StartCoroutine(DoChangeDisplay(!Screen.fullScreen));
        }
        else if (currentOption == soundOption)
        {
            ChangeSFXVolume(0.1f);
        }
        else if (currentOption == musicOption)
        {
            ChangeMusicVolume(+0.1f);
        }
        else if (currentOption == rumbleOption)
        {
            ChangeRumble();
        }
    }

    public override void InputCancel()
    {
        // Reopens the main pause page without resetting its cursor, then closes this page.
        pauseMenu.childMain.Open(false);
        Close();
    }

    void ChangeLanguage(int step)
    {
        int index = LocalizationManager.ActiveLanguageIndex;
        index += step;
        // Wraps around the language list. With 4 languages, index 3 + 1 gives 0 and index 0 - 1
        // gives 3. One correction is enough because step is ±1.
        if(index >= LocalizationManager.NumberOfLanguage)
        {
            index -= LocalizationManager.NumberOfLanguage;
        } else if(index < 0)
        {
            index += LocalizationManager.NumberOfLanguage;
        }
        LocalizationManager.SetActiveLanguage(index);
        AsftuSaveManager.Instance.SaveMainData();
        // Reopening without reset rebuilds every label, the title and the button legends in the
        // new language.
        Open(false);
    }

    void RefreshLanguageValue()
    {
        // Reads a per-language entry, so the text follows the active language.
        languageValueOption.text = LocalizationManager.GetLocalizedValue("Global/languageName");
    }

    void RefreshDisplayValue()
    {
        if(Screen.fullScreen)
        {
            displayValueOption.text = LocalizationManager.GetLocalizedValue("Global/fullscreen");
        } else
        {
            displayValueOption.text = LocalizationManager.GetLocalizedValue("Global/windowed");
        }
    }

    public void RefreshResolutionValue()
    {
        Resolution r = ResolutionManager.Resolutions[ResolutionManager.indexResolution];
        // Shown as width x height, for example "1920x1080".
        resolutionValueOption.text = r.width.ToString() + "x" + r.height.ToString();
    }

    public void ChangeSFXVolume(float deltaVolume)
    {
        // Subtracting the negated delta adds it: 0.5 with a delta of -0.1 becomes 0.4. The clamped
        // value is also assigned to AudioListener.volume, so it scales Unity audio as well as the
        // FMOD sound bus.
        AudioListener.volume = AsftuSaveManager.Instance.mainData.masterSoundVolume = Mathf.Clamp(AsftuSaveManager.Instance.mainData.masterSoundVolume - (-deltaVolume), 0.0f, +1.0f);
        RefreshVolumeBar(soundBarOption, AsftuSaveManager.Instance.mainData.masterSoundVolume);
        FMODSounds.Instance.ChangeVolume(FMODSounds.Instance.soundBus, AsftuSaveManager.Instance.mainData.masterSoundVolume);
        AsftuSaveManager.Instance.SaveMainData();
    }

    public void ChangeMusicVolume(float deltaVolume)
    {
        AsftuSaveManager.Instance.mainData.masterMusicVolume = Mathf.Clamp(AsftuSaveManager.Instance.mainData.masterMusicVolume - (-deltaVolume), 0.0f, +1.0f);
        RefreshVolumeBar(musicBarOption, AsftuSaveManager.Instance.mainData.masterMusicVolume);
        FMODSounds.Instance.ChangeVolume(FMODSounds.Instance.musicBus, AsftuSaveManager.Instance.mainData.masterMusicVolume);
        // The ambience bus follows the music value, so one bar controls both.
        FMODSounds.Instance.ChangeVolume(FMODSounds.Instance.ambnBus, AsftuSaveManager.Instance.mainData.masterMusicVolume);
        AsftuSaveManager.Instance.SaveMainData();
    }

    public void RefreshVolumeBar(Image bar, float value)
    {
        Vector2 _sizeDelta = bar.rectTransform.sizeDelta;
        // Bar width is the volume times 64: 0.5 gives 32 and full volume gives 64. The height
        // stays as it is.
        _sizeDelta.x = value * 64f;
        bar.rectTransform.sizeDelta = _sizeDelta;
    }

    /// <summary>
    /// Runs as a coroutine so the display label is refreshed one frame after the change, once
    /// Screen.fullScreen reports the new mode.
    /// </summary>
    IEnumerator DoChangeDisplay(bool fullscreen)
    {
        // Keeps the chosen resolution and only switches the fullscreen flag.
        Resolution currentResolution = ResolutionManager.Resolutions[ResolutionManager.indexResolution];
        int width = currentResolution.width;
        int height = currentResolution.height;

        Screen.fullScreen = fullscreen;
        // Reapplies the resolution currently selected in the list together with the new mode.
        Screen.SetResolution(width, height, fullscreen);

        yield return null;

        RefreshDisplayValue();
    }

    void ChangeRumble()
    {
        // Toggles rumble in memory and refreshes its label. Unlike the volume changes, it does not
        // call SaveMainData.
        AsftuSaveManager.Instance.mainData.rumble = !AsftuSaveManager.Instance.mainData.rumble;
        RefreshRumbleValue();
    }

    void RefreshRumbleValue()
    {
        if(AsftuSaveManager.Instance.mainData.rumble)
        {
            rumbleOptionOption.text = LocalizationManager.GetLocalizedValue("Global/on");
        } else
        {
            rumbleOptionOption.text = LocalizationManager.GetLocalizedValue("Global/off");
        }
    }
}
