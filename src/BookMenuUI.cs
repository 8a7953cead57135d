/*
 * Runs the book menu as one instance that persists across scenes, with a row of tab buttons that
 * each own a section. In the ChooseSection state left and right move the highlighted tab, confirm
 * opens it, and cancel closes the menu. In the InsideSection state the triggers switch to the
 * adjacent tab with a page-flip animation, and other input goes to the open section's
 * UpdateDefault. While isTransition is set, Update ignores all input except F3. AnimationOpenDone
 * and AnimationFlipDone clear that flag once their animation has finished, and CloseComplete
 * clears it when the blur fade-out ends.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;

public partial class BookMenuUI : MonoBehaviour
{
    static BookMenuUI instance;
    public float targetBlurSize = 1f;

    public enum BookMenuState
    {
        ChooseSection,
        InsideSection
    }

    BookMenuState state;
    public BookMenuState State { get => state; }
    public static BookMenuUI Instance { get => instance; }

    public Image blur;
    public Animator animator;
    public RectTransform mainContainer;

    /// <summary>
    /// Indexes menuSelectionList; UpdateSelection looks the same button up by child index of
    /// menuSelectionContainer, so the list order and the child order must agree.
    /// </summary>
    int indexSelection;
    [SerializeField] RectTransform menuSelectionContainer;
    public BookMenuSelectionButton questSelectionButton;
    public BookMenuSelectionButton mapSelectionButton;
    public BookMenuSelectionButton inventorySelectionButton;
    public BookMenuSelectionButton collectibleSelectionButton;
    public BookMenuSelectionButton storySelectionButton;
    /// <summary>
    /// Built in hierarchy order; comparing positions in this list decides whether a switch flips
    /// right or left.
    /// </summary>
    List<BookMenuSelectionButton> menuSelectionList;

    [SerializeField] TextMeshProUGUI sectionTitleText;
    [SerializeField] Image sectionIcon;

    [SerializeField] CanvasGroup bookSeparator;
    public bool IsOpen => isOpen;

    [SerializeField] RectTransform closeBtn;
    bool isOpen = false;

    /// <summary>
    /// While true, Update ignores all input except F3.
    /// </summary>
    bool isTransition = false;

    [Header("Button Legend")]
    public CanvasGroup buttonLegendSelectionContainer;
    public Image topButtonLegendIconLeft;
    public Image topButtonLegendIconRight;
    public ButtonLegendUI[] bottomButtonLegendArr;

    void Awake()
    {
        Init();
    }

    public void Init()
    {
        instance = this;
        DontDestroyOnLoad(transform.gameObject);

        // Setup menu selection
        menuSelectionList = new List<BookMenuSelectionButton>(menuSelectionContainer.GetComponentsInChildren<BookMenuSelectionButton>());
        foreach (var menuSelection in menuSelectionList)
        {
            // Each foreach iteration has its own variable, so every listener passes the button it
            // was added to.
            menuSelection.GetComponent<Button>().onClick.AddListener(() => MenuSelectionDown(menuSelection));
            menuSelection.Init();
        }

        mainContainer.gameObject.SetActive(false);
        // This replaces any inspector value with the CanvasGroup on the parent of the left top
        // legend icon.
        buttonLegendSelectionContainer = topButtonLegendIconLeft.transform.parent.GetComponent<CanvasGroup>();
    }

    public void AnimationOpenDone()
    {
        menuSelectionContainer.gameObject.SetActive(true);
        // Every tab is placed at x -30, then slides to 0 over 0.15 s with delays of 0, 0.03, 0.06,
        // 0.09 and 0.12 s, so the tabs arrive one after another and the last arrives at 0.27 s.
        questSelectionButton.SetPosX(-30);
        mapSelectionButton.SetPosX(-30);
        inventorySelectionButton.SetPosX(-30);
        collectibleSelectionButton.SetPosX(-30);
        storySelectionButton.SetPosX(-30);

        questSelectionButton.SetPosX(0, 0.15f);
        mapSelectionButton.SetPosX(0, 0.15f, 0.03f);
        inventorySelectionButton.SetPosX(0, 0.15f, 0.06f);
        collectibleSelectionButton.SetPosX(0, 0.15f, 0.09f);
        storySelectionButton.SetPosX(0, 0.15f, 0.12f);

        // The close button starts at x 40 and slides in to 10.
        var newPos = closeBtn.anchoredPosition;
        newPos.x = 40;
        closeBtn.anchoredPosition = newPos;
        closeBtn.gameObject.SetActive(true);
        closeBtn.DOKill();
        closeBtn.DOAnchorPosX(10, 0.15f).SetUpdate(true);

        buttonLegendSelectionContainer.DOFade(1, 0.3f).SetUpdate(true);

        // Force reopens the current tab, which is opened directly with no flip. That is why the
        // transition flag set inside MenuSelectionDown is cleared on the next line.
        MenuSelectionDown(menuSelectionList[indexSelection], true);
        SetTransition(false);
    }

    public void AnimationFlipDone()
    {
        // MenuSelectionDown has already moved indexSelection to the new tab, so this opens the tab
        // the flip went to.
        OpenSection(menuSelectionList[indexSelection].targetSection);
        SetTransition(false);
    }

    void UpdateBlur()
    {
        // The blur shader's "_Size" property follows blurValue.
        blur.material.SetFloat("_Size", blurValue);
    }

    float blurValue;

    public void Close()
    {
        isOpen = false;
        animator.Play("BookMenu_Close");

        // blurValue fades to 0 over 0.4 s of unscaled time and updates the material each step;
        // CloseComplete runs at the end.
        DOTween.To(() => blurValue, x => blurValue = x, 0, 0.4f).OnUpdate(UpdateBlur).SetUpdate(true).OnComplete(CloseComplete);
        SetTransition(true);
    }

    public void CloseComplete()
    {
        blur.gameObject.SetActive(false);
        // This restores normal time and player control, which the open menu had taken away.
        Time.timeScale = 1;
        mainContainer.gameObject.SetActive(false);
        AsftuStatic.SetPlayerControl(true);
        SetTransition(false);
    }

    public void SetSectionTitle(string text, Sprite icon)
    {
        // The title is stored in upper case, so "Tales" shows as "TALES".
        sectionTitleText.text = text.ToUpper();
        sectionIcon.sprite = icon;
    }

    public void CheckNewItemDrawing()
    {

    }

    void UpdateSelection()
    {

        // Every tab loses its pulse first. Then only the current tab pulses when choosing, or
        // shows its selected sprite when inside a section.
        foreach (var selection in menuSelectionList)
        {
            selection.DeHighlight();
        }
        var target = GetMenuSelection(indexSelection);
        if (state == BookMenuState.ChooseSection)
        {
            target.Highlight();
        }
        else
        {
            target.Select();
        }
    }

    BookMenuSelectionButton GetMenuSelection(int index)
    {
        // A negative index returns null.
        if (index >= 0)
        {
            return menuSelectionContainer.GetChild(index).GetComponent<BookMenuSelectionButton>();
        }
        return null;
    }

    public void MenuSelectionDown(BookMenuSelectionButton target, bool force = false)
    {
        // Choosing the tab that is already current does nothing unless force is set.
        if (force || (menuSelectionList[indexSelection] != target))
        {
            // The old section closes and its tab is deselected before indexSelection moves.
            menuSelectionList[indexSelection].targetSection.Close();
            menuSelectionList[indexSelection].DeSelect();
            for (int i = 0; i < menuSelectionList.Count; i++)
            {
                if (menuSelectionList[i] == target)
                {
                    // The direction comes from comparing with the old index: going from 1 to 3
                    // plays FlipRight. Play with time 0 restarts the clip on layer 0. An equal
                    // index can only be reached through force, and it opens the section at once.
                    if (i > indexSelection)
                    {
                        animator.Play("BookMenu_FlipRight", 0, 0);
                    }
                    else if (i < indexSelection)
                    {
                        animator.Play("BookMenu_FlipLeft", 0, 0);
                    }
                    else
                    {
                        OpenSection(menuSelectionList[i].targetSection);

                    }
                    indexSelection = i;
                    break;
                }
            }
            // The flag is also set on the direct-open path, so the callers on that path clear it
            // afterwards.
            SetTransition(true);
            UpdateSelection();
        }
    }

    void OpenSection(BookMenuSection section)
    {
        state = BookMenuState.InsideSection;
        DeHighlightSelectionButtons();
        // Any section still active for the current tab is closed before the new one opens.
        if (menuSelectionList[indexSelection].targetSection.gameObject.activeInHierarchy)
        {
            menuSelectionList[indexSelection].targetSection.Close();

        }
        section.Open(this);
        // Rebuilding these layouts now gives the section, main container and tab row their final
        // sizes in the same frame.
        LayoutRebuilder.ForceRebuildLayoutImmediate(section.GetComponent<RectTransform>());
        LayoutRebuilder.ForceRebuildLayoutImmediate(mainContainer);
        LayoutRebuilder.ForceRebuildLayoutImmediate(menuSelectionContainer);
    }

    public void ExitSection()
    {
        state = BookMenuState.ChooseSection;
        // The section closes while a tab is chosen, so the highlighted tab can move freely.
        menuSelectionList[indexSelection].targetSection.Close();
        menuSelectionList[indexSelection].DeSelect();
        // Every tab starts pulsing here, but UpdateSelection then stops all pulses and restarts
        // one on the current tab, so only one tab pulses.
        HighlightSelectionButtons();
        UpdateSelection();
    }

    public void Update()
    {
        // F3 is checked before the transition guard, so it works at any time, even with the menu
        // closed.
        if (Input.GetKeyDown(KeyCode.F3)) { AsftuStatic.SwitchPlatformType(); }

        if (isTransition) { return; }
        if (IsOpen)
        {

            // Each frame the separator's alpha follows the current section's alpha;
            // SetTransition(true) sets it to 0 in between.
            bookSeparator.alpha = menuSelectionList[indexSelection].targetSection.canvasGroup.alpha;
            if (state == BookMenuState.ChooseSection)
            {
                if (InputManager.instance.spacejoy.Left.WasPressed)
                {
                    // Movement stops at the ends rather than wrapping.
                    if (indexSelection > 0)
                    {
                        indexSelection--;
                    }
                    UpdateSelection();
                }
                else if (InputManager.instance.spacejoy.Right.WasPressed)
                {
                    if (indexSelection < menuSelectionList.Count - 1)
                    {
                        indexSelection++;
                    }
                    UpdateSelection();
                }
                else if (InputManager.instance.spacejoy.Confirm.WasPressed)
                {
                    // The highlighted tab is already indexSelection, so only force opens it; no flip
                    // plays for it, so the transition ends here as after opening.
                    MenuSelectionDown(menuSelectionList[indexSelection], true);
                    SetTransition(false);
                }
                else if (InputManager.instance.spacejoy.Cancel.WasPressed)
                {
                    Close();
                }
            }
            else
            {
                // The triggers switch to the neighbouring tab, and do nothing at either end of the
                // row.
                if (InputManager.instance.spacejoy.TriggerLeft.WasPressed)
                {
                    if (indexSelection > 0)
                    {
                        MenuSelectionDown(menuSelectionList[indexSelection - 1]);
                    }
                }
                else if (InputManager.instance.spacejoy.TriggerRight.WasPressed)
                {
                    if (indexSelection < menuSelectionList.Count - 1)
                    {
                        MenuSelectionDown(menuSelectionList[indexSelection + 1]);
                    }
                }
                else
                {
                    // Any other input is handled by the open section.
                    menuSelectionList[indexSelection].targetSection.UpdateDefault();
                }
            }
        }
        else
        {
            if (InputManager.instance.spacejoy.BookMenu.WasPressed)
            {
                Open();
            }
        }
    }

    void SetTransition(bool transition)
    {
        isTransition = transition;
        if (transition)
        {
            bookSeparator.alpha = 0;
        }
    }

    void HighlightSelectionButtons()
    {
        for (int i = 0; i < menuSelectionList.Count; i++)
        {
            menuSelectionList[i].Highlight();
        }
    }

    void DeHighlightSelectionButtons()
    {
        for (int i = 0; i < menuSelectionList.Count; i++)
        {
            menuSelectionList[i].DeHighlight();
        }
    }

    public void ShowBottomButtonLegend(ButtonLegendManager.KeyCode keyCode, string label)
    {
        ButtonLegendUI buttonLegend = null;
        for (int i = 0; i < bottomButtonLegendArr.Length; i++)
        {
            // The loop does not break, so it picks the last inactive legend in the array.
            if (!bottomButtonLegendArr[i].gameObject.activeInHierarchy) { buttonLegend = bottomButtonLegendArr[i]; }
        }

        buttonLegend.Show(keyCode, label);
    }

    public void HideBottomButtonLegends()
    {
        for (int i = 0; i < bottomButtonLegendArr.Length; i++)
        {
            // Every legend is hidden, which frees it for the next ShowBottomButtonLegend.
            bottomButtonLegendArr[i].gameObject.SetActive(false);
        }
    }
}
