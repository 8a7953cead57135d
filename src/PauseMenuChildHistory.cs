/*
 * Text-log panel that builds a fixed pool of LOG_DIALOG_LIMIT entry boxes once, in Init. On open
 * it fills the first N boxes from the flowchart's logDialogList and hides the rest. It then forces
 * the layout to rebuild and resets the scrollbar. While the panel is active, holding up or down
 * scrolls at a speed that ramps up over time; releasing resets the speed. Confirm and cancel both
 * return to the main list.
 */
using UnityEngine;
using UnityEngine.UI;

public class PauseMenuChildHistory : PauseMenuChild
{
    public GameObject backOption;
    public RectTransform logDialogMask;
    public RectTransform logDialogBoxContainer;
    public LogDialogBoxUI[] logDialogBoxArr;
    public GameObject logDialogBoxPrefab;
    public Scrollbar scrollbar;

    /// <summary>
    /// Rate in units per second of unscaled time: from the minimum of 7, holding for about 9.3 s
    /// reaches the cap of 35.
    /// </summary>
    float incSpeedScroll = 3;
    float maxSpeedScroll = 35;
    float minSpeedScroll = 7;

    public float currentSpeedScroll;

    protected override void InitOverride()
    {
        logDialogBoxArr = new LogDialogBoxUI[AsftuStatic.LOG_DIALOG_LIMIT];
        GameObject obj;
        LogDialogBoxUI dialogBox;

        for (int i = 0; i < AsftuStatic.LOG_DIALOG_LIMIT; i++)
        {
            obj = Instantiate(logDialogBoxPrefab, logDialogBoxContainer);

            dialogBox = obj.GetComponent<LogDialogBoxUI>();
            logDialogBoxArr[i] = dialogBox;
        }

        scrollbar.size = 0;
    }

    protected override void OpenOverride(bool reset = true)
    {
        LogDialogBoxUI dialogBox;
        int i;
        // logDialogList must not hold more than LOG_DIALOG_LIMIT entries, because each entry
        // indexes into the fixed pool.
        for (i = 0; i < GlobalFlowchart.GetFlowchart().logDialogList.Count; i++)
        {
            dialogBox = logDialogBoxArr[i];
            dialogBox.Show(GlobalFlowchart.GetFlowchart().logDialogList[i]);
        }

        // i continues from the entry count, so only the unused pool boxes are hidden.
        for (; i < AsftuStatic.LOG_DIALOG_LIMIT; i++)
        {
            dialogBox = logDialogBoxArr[i];
            dialogBox.Hide();
        }

        LayoutRebuilder.MarkLayoutForRebuild(GetComponent<RectTransform>());
        // Rebuilds every child rect so the container height is up to date before the scrollbar is
        // reset.
        RectTransform[] recs = GetComponentsInChildren<RectTransform>();
        for (i = 0; i < recs.Length; i++)
        {
            LayoutRebuilder.ForceRebuildLayoutImmediate(recs[i]);
        }
        Canvas.ForceUpdateCanvases();

        scrollbar.value = 0;

        pauseMenu.SetTitleText("Text Log");
        ResetSpeedScroll();

        pauseMenu.ShowBottomButtonLegend(ButtonLegendManager.KeyCode.Cancel, "Back");
        pauseMenu.ShowBottomButtonLegend(ButtonLegendManager.KeyCode.ArrowUpDown, "Scroll");
        pauseMenu.SetBackButtonVisibility(true);
    }

    /// <summary>
    /// When the content is no taller than the mask there is nothing to scroll, so the scrollbar is
    /// pinned to 1.
    /// </summary>
    public void FixScrollBar()
    {
        if (logDialogBoxContainer.sizeDelta.y <= logDialogMask.sizeDelta.y)
        {
            scrollbar.value = 1;
        }
    }

    public override void UpdateDefault()
    {
        if (InputManager.instance.spacejoy.Down.IsPressed)
        {
            Scroll(false, currentSpeedScroll);
            IncreaseSpeedScroll();
        }
        else if (InputManager.instance.spacejoy.Up.IsPressed)
        {
            Scroll(true, currentSpeedScroll);
            IncreaseSpeedScroll();
        }
        else
        {
            ResetSpeedScroll();
        }

        base.UpdateDefault();
    }

    void IncreaseSpeedScroll()
    {
        // Uses unscaledDeltaTime because time scale is 0 while paused.
        currentSpeedScroll += incSpeedScroll * Time.unscaledDeltaTime;
        if (currentSpeedScroll > maxSpeedScroll)
        {
            currentSpeedScroll = maxSpeedScroll;
        }
    }
    void ResetSpeedScroll()
    {
        currentSpeedScroll = minSpeedScroll;
    }

    public override void InputConfirm()
    {
        InputCancel();
    }

    public override void InputCancel()
    {
        // Main is reopened before this panel closes, so the menu never has no active panel.
        pauseMenu.childMain.Open(false);
        base.Close();
    }

    public void Scroll(bool up, float speed)
    {
        Debug.Log(speed);
        // The per-frame step is normalised by content height: speed 7 on a 1400-unit container
        // moves the scrollbar 0.005, and the Scrollbar keeps the value within 0 to 1.
        float add = speed / logDialogBoxContainer.sizeDelta.y;
        if (up)
        {
            scrollbar.value += add;
        }
        else
        {
            scrollbar.value -= add;
        }
    }
}
