/*
 * Base for pause-menu pages that show a vertical list of buttons. It keeps the selected index into
 * optionArr, shows the cursor on the selected entry only, and wraps up/down navigation, skipping
 * entries whose GameObject is inactive in the hierarchy. Subclasses fill optionArr before this
 * OpenOverride runs.
 */
using UnityEngine;
using UnityEngine.UI;

public abstract class PauseMenuChildVerticalList : PauseMenuChild
{
    protected int indexOption = 0;
    protected PauseMenuButtonUI[] optionArr;
    protected PauseMenuButtonUI currentOption;

    protected override void OpenOverride(bool reset = true)
    {
        if(reset)
        {
            indexOption = 0;
        }
        // optionArr must be filled by now, because UpdateOption indexes it.
        UpdateOption();
        base.OpenOverride(reset);
    }

    protected virtual void UpdateOption()
    {
        if(currentOption != null)
        {
            currentOption.menuCursor.gameObject.SetActive(false);
        }
        currentOption = optionArr[indexOption];
        currentOption.menuCursor.gameObject.SetActive(true);
    }

    public override void InputDown()
    {
        indexOption++;
        if (indexOption >= optionArr.Length)
        {
            indexOption = 0;
        }
        // Hidden entries are skipped by stepping again: with 4 entries and entry 2 hidden, Down
        // from entry 1 lands on entry 3.
        if (!optionArr[indexOption].gameObject.activeInHierarchy)
        {
            InputDown();
        }
        else
        {
            UpdateOption();
        }
    }

    public override void InputUp()
    {
        indexOption--;
        if (indexOption < 0)
        {
            indexOption = optionArr.Length - 1;
        }
        if (!optionArr[indexOption].gameObject.activeInHierarchy)
        {
            InputUp();
        }
        else
        {
            UpdateOption();
        }
    }

    public virtual void FocusOption(PauseMenuButtonUI option)
    {
        // Moves the selection straight to the given button, found by its position in optionArr.
        indexOption = System.Array.IndexOf(optionArr, option);
        UpdateOption();
    }

    public virtual void ClickOption(PauseMenuButtonUI option)
    {

    }
}
