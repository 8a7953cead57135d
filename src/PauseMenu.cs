/*
 * Runs a persistent, singleton pause overlay that stops game time while it is open and sends each
 * frame's input to the active child panel. Awake gives each of the four child panels a back
 * reference to this menu, then queues a close. Update opens or closes the menu on the pause
 * button. While the menu is open and no popup is showing, Update also calls UpdateDefault on
 * currentOpenedChild. Closing is deferred: Close only raises a flag, and LateUpdate then hides the
 * container and restores time scale. Child panels call back into the title, bottom-legend and
 * back-button helpers.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using com.alvaren.asftu;

public class PauseMenu : MonoBehaviour
{
    /// <summary>
    /// Static switch checked by Open; while it is false, the pause button cannot open the menu.
    /// </summary>
    public static bool enableToOpen = true;

    /// <summary>
    /// Read by save slots: color0 colours the auto-save label and color1 colours the empty-slot
    /// text.
    /// </summary>
    public static Color color0 = Color.red;
    public static Color color1 = Color.blue;

    /// <summary>
    /// Assigned in Awake, so the last PauseMenu to wake becomes the shared instance.
    /// </summary>
    public static PauseMenu Instance;

    public GameObject container;

    [HideInInspector]
    public PauseMenuChild currentOpenedChild;
    public PauseMenuChild childMain;
    public PauseMenuChildSaveLoad childSaveLoad;
    public PauseMenuChild childSettings;
    public PauseMenuChild childHistory;

    public PauseMenuButtonUI backButton;
    public TextMeshProUGUI titleText;
    public TextMeshProUGUI versionText;

    public ButtonLegendUI[] bottomButtonLegendArr;

    public bool isOpen;

    public PopupUIController popup;

    /// <summary>
    /// Set by Close and consumed by LateUpdate, so isOpen stays true for the rest of the frame in
    /// which Close was called.
    /// </summary>
    bool closing = false;

    void Awake()
    {
        Instance = this;
        // Children are initialised before the first Close, so they already hold a reference to
        // this menu.
        childMain.Init(this);
        childSaveLoad.Init(this);
        childSettings.Init(this);
        childHistory.Init(this);

        HideBottomButtonLegends();

        // Only queues the close; the first LateUpdate hides the container and resets time scale
        // unless AsftuStatic.NeedToPauseGame is set.
        Close();

        DontDestroyOnLoad(this);
    }

    public void Open()
    {
        // Each guard leaves the menu shut: expo video playing, opening disabled, already open, or
        // a scene load in progress.
        if (ExpoManager.instance.expoVideoIsplayed)
        {
            return;
        }

        if (enableToOpen == false)
        {
            return;
        }

        if (isOpen)
        {
            return;
        }

        //ロード中ならポーズ出さない
        if (SceneLoad.instance.IsLoading==true)
        {
            return;
        }

        container.SetActive(true);
        // Main opens and the other three panels close, so each pause starts on the main list.
        childMain.Open(true);
        childSaveLoad.Close();
        childHistory.Close();
        childSettings.Close();

        // A time scale of 0 also stops deltaTime, which is why the history panel scrolls with
        // unscaledDeltaTime.
        Time.timeScale = 0;
        isOpen = true;
        closing = false;

        versionText.text = "v" + Application.version + " loc" + LocalizationManager.GetLocalizedValue("Dev/languageVersion") ;

        // Rebuilds the parent of the legend row and then this object's own rect, so layout is
        // correct on the first shown frame; legend entry 0 must exist.
        LayoutRebuilder.ForceRebuildLayoutImmediate(bottomButtonLegendArr[0].transform.parent.GetComponent<RectTransform>());
        LayoutRebuilder.ForceRebuildLayoutImmediate(GetComponent<RectTransform>());
    }

    public void Close()
    {
        closing = true;
    }

    public void SetTitleText(string text)
    {
        titleText.text = text.ToUpper();
    }

    public void Update()
    {
        // Child input is held back while a popup is open, so the popup receives that frame's input
        // instead.
        if (isOpen && !popup.IsOpen)
        {
            currentOpenedChild.UpdateDefault();
        }

        if (InputManager.instance.spacejoy.Pause.WasPressed)
        {
            if (isOpen)
            {
                // A pause press while a popup is up is ignored rather than closing the menu under
                // the popup.
                if (popup.IsOpen == false)
                {
                    this.Close();
                }
                
            }
            else
            {
                this.Open();
            }
        }
    }

    public void LateUpdate()
    {
        if (closing)
        {
            container.SetActive(false);
            isOpen = false;
            closing = false;
            // Time resumes only if no other system has asked for the game to stay paused.
            if (AsftuStatic.NeedToPauseGame == false)
            {
                Time.timeScale = 1;
            }
            
        }
    }

    public void ShowBottomButtonLegend(ButtonLegendManager.KeyCode keyCode, string label)
    {
        ButtonLegendUI button = null;
        
        // Keeps the last inactive entry found, so legends fill the array from its highest unused
        // index downward.
        for (int i = 0; i < bottomButtonLegendArr.Length; i++)
        {
            if (bottomButtonLegendArr[i].gameObject.activeInHierarchy == false)
            {
                button = bottomButtonLegendArr[i];
            }
        }

        button.Show(keyCode, label);
        LayoutRebuilder.ForceRebuildLayoutImmediate(button.GetComponent<RectTransform>());
    }

    public void HideBottomButtonLegends()
    {
        for (int i = 0; i < bottomButtonLegendArr.Length; i++)
        {
            bottomButtonLegendArr[i].gameObject.SetActive(false);
        }
    }

    public void SetBackButtonVisibility(bool visible)
    {
        backButton.gameObject.SetActive(false);
    }

    /// <summary>
    /// Closes the active child and reopens main with false, the same pairing the children use on
    /// cancel.
    /// </summary>
    public void BackBtnDown()
    {
        currentOpenedChild.Close();
        childMain.Open(false);
    }
}
