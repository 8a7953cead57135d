/*
 * Save/load panel over a list of AsftuSaveManager.MAX_SAVE_SLOT slot views, where slot 0 is the
 * auto-save. Only numberOfSlotCanBeShown consecutive slots are active at once, and selecting
 * outside that window shifts it. A first confirm shows a Save/Load plus Delete button pair beside
 * the selected slot; a second confirm runs the chosen action. Whether the pair is showing is read
 * from whether saveLoadButton's parent is active, not stored in a field.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using com.alvaren.asftu;

public class PauseMenuChildSaveLoad : PauseMenuChild
{
    public enum State
    {
        Load,
        Save
    }
    /// <summary>
    /// Set by OpenSave or OpenLoad before Open; it decides both the button label and what
    /// SaveLoadButtonDown does.
    /// </summary>
    private State state;

    public Color autoSaveColor;

    public GameObject saveSlotPrefab;
    public RectTransform saveSlotContainer;
    protected List<PauseMenuChildSaveSlot> saveSlotList;

    /// <summary>
    /// Window size; it must not exceed the slot count, or ShowSlotsFom's clamp would go negative.
    /// </summary>
    public int numberOfSlotCanBeShown = 2;
    /// <summary>
    /// selectedSlotIndex is the logical selection, while selectedSlotIndexPrevious is the slot
    /// whose highlight is lit and must be cleared next.
    /// </summary>
    private int selectedSlotIndex;
    private int selectedSlotIndexPrevious;
    public Scrollbar scrollbar;

    public PauseMenuButtonUI selectedButtonOption;
    public PauseMenuButtonUI saveLoadButton;
    public PauseMenuButtonUI deleteButton;
    
    protected override void InitOverride()
    {
        saveSlotList = new List<PauseMenuChildSaveSlot>();
        PauseMenuChildSaveSlot slot;
        for (int i = 0; i < AsftuSaveManager.MAX_SAVE_SLOT; i++)
        {
            // A per-iteration copy, so each listener keeps its own index instead of the loop
            // variable's final value.
            int tempI = i;

            slot = Instantiate(saveSlotPrefab, saveSlotContainer).GetComponent<PauseMenuChildSaveSlot>();
            saveSlotList.Add(slot);

            slot.index = i;
            slot.SetNotSelected();
            // Clicking a slot hides any open pair, selects the slot, then confirms, which opens
            // the pair beside that slot.
            slot.clickEvent.AddListener((data) =>
            {
                HideButtonOptions();
                SelectSlot(tempI);
                InputConfirm();
            });
        }
    }

    public void OpenSave()
    {
        state = State.Save;
        pauseMenu.SetTitleText("SAVE");
        Open(true);
    }

    public void OpenLoad()
    {
        state = State.Load;
        pauseMenu.SetTitleText("LOAD");
        Open(true);
    }

    protected override void OpenOverride(bool reset = true)
    {
        // The slot selected when the list last closed is cleared before the list starts again at 0.
        saveSlotList[selectedSlotIndexPrevious].SetNotSelected();
        selectedSlotIndex = 0;
        selectedSlotIndexPrevious = 0;
        // The window is reset to 0 before SelectSlot, so the top-shown index it reads is 0.
        ShowSlotsFom(0);
        SelectSlot(0);
        HideButtonOptions();

        pauseMenu.ShowBottomButtonLegend(ButtonLegendManager.KeyCode.Cancel, "Back");
        pauseMenu.ShowBottomButtonLegend(ButtonLegendManager.KeyCode.Confirm, "Select");
        pauseMenu.SetBackButtonVisibility(true);

        // Slot contents are re-read from the save manager on every open.
        RefreshSlots();
        LayoutRebuilder.ForceRebuildLayoutImmediate(saveSlotContainer);
    }

    public void ScrollBarValueChanged()
    {
        HideButtonOptions();
        // Maps the scrollbar to a slot: with 10 slots, value 0.6 gives round(5.4) = 5; false stops
        // SelectSlot from writing back to the scrollbar.
        SelectSlot(Mathf.RoundToInt(scrollbar.value * (saveSlotList.Count - 1)), false);
    }

    private void SelectSlot(PauseMenuChildSaveSlot slot, bool updateScrollBar = true)
    {
        SelectSlot(slot.index, updateScrollBar);
    }

    /// <summary>
    /// Three cases by position relative to the top shown slot: above the window, the window starts
    /// at index and the method retries; inside, the highlight moves; below, the window ends at
    /// index and it retries. With a window of 2 and top 3, index 6 shows from 5 and then lands at
    /// relative 1.
    /// </summary>
    private void SelectSlot(int index, bool updateScrollBar = true)
    {
        int firstShownSlot = GetTopMostShownSlotIndex();
        int relative = index - firstShownSlot;

        if (relative < 0)
        {
            ShowSlotsFom(index);
            SelectSlot(index, updateScrollBar);
        }
        else if (relative < numberOfSlotCanBeShown)
        {
            saveSlotList[selectedSlotIndexPrevious].SetNotSelected();
            saveSlotList[index].SetSelected();
            selectedSlotIndexPrevious = index;
            selectedSlotIndex = index;
            if (updateScrollBar)
            {
                // Scrollbar position is index over last index, so slot 0 gives 0 and the last slot
                // gives 1.
                scrollbar.value = (float)index / (saveSlotList.Count - 1);
            }
        }
        else
        {
            ShowSlotsFom(index - numberOfSlotCanBeShown + 1);
            SelectSlot(index, updateScrollBar);
        }
    }

    /// <summary>
    /// Finds the window start from the first active slot, and falls back to 0 if none is active.
    /// </summary>
    private int GetTopMostShownSlotIndex()
    {
        for (int i = 0; i < saveSlotList.Count; i++)
        {
            if (saveSlotList[i].gameObject.activeInHierarchy == true)
            {
                return i;
            }
        }

        return 0;
    }

    private void ShowSlotsFom(int index)
    {
        // Clamps so the window never runs past the end: with 10 slots and 2 shown, index 9 becomes
        // 8 and slots 8 and 9 become active.
        index = Mathf.Min(index, saveSlotList.Count - numberOfSlotCanBeShown);

        int i;
        for (i = 0; i < index; i++)
        {
            saveSlotList[i].gameObject.SetActive(false);
        }
        index += numberOfSlotCanBeShown;
        for (; i < index; i++)
        {
            saveSlotList[i].gameObject.SetActive(true);
        }
        for (; i < saveSlotList.Count; i++)
        {
            saveSlotList[i].gameObject.SetActive(false);
        }
    }

    private void RefreshSlots(float value = 0)
    {
        for (int i = 0; i < saveSlotList.Count; i++)
        {
            RefreshSlot(i);
        }
    }

    private void RefreshSlot(int index)
    {
        FungusSaveData saveData = AsftuSaveManager.Instance.GetFungusSaveDataFromSlot(index);
        bool isUsed = saveData != null;

        PauseMenuChildSaveSlot slot = saveSlotList[index];
        
        // Slot 0 is labelled and coloured as the auto-save; the others show their index number.
        if (index == 0)
        {
            slot.SetAuto(true);
            slot.indexText.text = "AUTO SAVE";
        }
        else
        {
            slot.SetAuto(false);
            slot.indexText.text = "SLOT " + index;
        }

        slot.SetEmpty(!isUsed);

        if (isUsed == true)
        {
            slot.chapterText.text = LocalizationManager.GetLocalizedValue(saveData.saveHistory.chapter);
            slot.locationText.text = LocalizationManager.GetLocalizedValue(saveData.saveHistory.mapName);
            slot.dateText.text = saveData.saveHistory.ModifiedDate();
            slot.playTimeText.text = (saveData.saveHistory.playTime / 60).ToString();
        }
        else
        {
            slot.emptyText.text = LocalizationManager.GetLocalizedValue(LocalizationKey.MenuLoad_Empty);
        }
    }

    /// <summary>
    /// Writes the slot, then the main data, then redraws only that slot; it is also used as the
    /// popup's yes callback for overwriting.
    /// </summary>
    private void SaveCurrentSlot()
    {
        AsftuSaveManager.Instance.SaveSlot(selectedSlotIndex);
        AsftuSaveManager.Instance.SaveMainData();
        RefreshSlot(selectedSlotIndex);
    }

    private void DeleteCurrentSlot()
    {
        AsftuSaveManager.Instance.DeleteSlot(selectedSlotIndex);
        AsftuSaveManager.Instance.SaveMainData();
        RefreshSlot(selectedSlotIndex);
    }

    public override void InputConfirm()
    {
        // Two-stage confirm: the first press opens the button pair, and a press while it is
        // showing runs the selected button.
        if (GetButtonOptionVisibility())
        {
            if (selectedButtonOption == deleteButton)
            {
                DeleteButtonDown();
            }
            else
            {
                SaveLoadButtonDown();
            }
        }
        else
        {
            ShowButtonOptions(saveSlotList[selectedSlotIndex]);
        }
    }
    /// <summary>
    /// Cancel first dismisses the button pair, and only a second cancel returns to main.
    /// </summary>
    public override void InputCancel()
    {
        if (GetButtonOptionVisibility())
        {
            HideButtonOptions();
        }
        else
        {
            pauseMenu.childMain.Open(false);
            Close();
        }
    }

    /// <summary>
    /// With the pair showing, down only moves from Save/Load to Delete; otherwise the slot index
    /// moves down, stopping at the last slot.
    /// </summary>
    public override void InputDown()
    {
        if (GetButtonOptionVisibility())
        {
            if (selectedButtonOption == saveLoadButton)
            {
                UpdateSelectedButton(deleteButton);
            }
        }
        else
        {
            selectedSlotIndex = (selectedSlotIndex + 1);
            if (selectedSlotIndex >= saveSlotList.Count)
            {
                selectedSlotIndex = saveSlotList.Count - 1;
            }
            SelectSlot(selectedSlotIndex);
        }
    }

    /// <summary>
    /// Mirror of InputDown: up moves from Delete to Save/Load, or moves the slot index up, stopping
    /// at 0.
    /// </summary>
    public override void InputUp()
    {
        if (GetButtonOptionVisibility())
        {
            if (selectedButtonOption == deleteButton)
            {
                UpdateSelectedButton(saveLoadButton);
            }
        }
        else
        {
            selectedSlotIndex = (selectedSlotIndex - 1);
            if (selectedSlotIndex < 0)
            {
                selectedSlotIndex = 0;
            }
            SelectSlot(selectedSlotIndex);
        }
    }

    
    private bool GetButtonOptionVisibility()
    {
        // activeInHierarchy is also false whenever this panel itself is inactive.
        return saveLoadButton.transform.parent.gameObject.activeInHierarchy;
    }
    private void ShowButtonOptions(PauseMenuChildSaveSlot slot)
    {
        if (state == State.Load)
        {
            saveLoadButton.text.text = "Load";
        }
        else
        {
            saveLoadButton.text.text = "Save";
        }

        saveLoadButton.transform.parent.gameObject.SetActive(true);
        
        // Keeps the pair's x position and moves its y to the selected slot's world height.
        Vector3 pos = saveLoadButton.transform.parent.transform.position;
        pos.y = slot.transform.position.y;
        saveLoadButton.transform.parent.transform.position = pos;

        UpdateSelectedButton(saveLoadButton);
    }
    private void HideButtonOptions()
    {
        saveLoadButton.transform.parent.gameObject.SetActive(false);
    }

    private void UpdateSelectedButton(PauseMenuButtonUI button)
    {
        // Both cursors are cleared first, so only the chosen button shows one.
        saveLoadButton.menuCursor.gameObject.SetActive(false);
        deleteButton.menuCursor.gameObject.SetActive(false);
        selectedButtonOption = button;
        selectedButtonOption.menuCursor.gameObject.SetActive(true);
    }

    public void SaveLoadButtonDown()
    {
        if (state == State.Load)
        {
            // Close is deferred, but time scale is set to 1 right away here, without the
            // NeedToPauseGame check that LateUpdate uses.
            pauseMenu.Close();
            AsftuSaveManager.Instance.LoadSlot(selectedSlotIndex);
            //timeScaleを戻す
            Time.timeScale = 1;
        }
        else
        {
            // An occupied slot asks before overwriting; an empty one saves at once.
            if (AsftuSaveManager.Instance.GetFungusSaveDataFromSlot(selectedSlotIndex) != null)
            {
                pauseMenu.popup.Show("Overwrite?", null, "Yes", SaveCurrentSlot, "No");
            }
            else
            {
                SaveCurrentSlot();
            }
        }
    }

    public void DeleteButtonDown()
    {
        // Delete asks for confirmation even when the slot is empty.
        pauseMenu.popup.Show("Delete?", null, "Yes", DeleteCurrentSlot, "No");
    }
}
