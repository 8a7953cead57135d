/*
 * View for one save slot. SetEmpty swaps the frame sprite and switches between the detail texts
 * and the empty text. SetAuto colours the label, and SetSelected or SetNotSelected toggles the
 * highlight frame. The owning panel sets index when it creates the slot and reads it back when
 * selecting.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using com.alvaren.asftu;

public class PauseMenuChildSaveSlot : MenuButton
{
    [SerializeField]
    Sprite normalFrameSprite;
    [SerializeField]
    Sprite emptyFrameSprite;

    public int index;
    public Image frame;
    public Image selectedFrame;
    public TextMeshProUGUI indexText;
    public TextMeshProUGUI chapterText;
    public TextMeshProUGUI locationText;
    public TextMeshProUGUI dateText;
    public TextMeshProUGUI playTimeText;

    public TextMeshProUGUI emptyText;

    public void SetEmpty(bool isEmpty)
    {
        frame.sprite = isEmpty ? emptyFrameSprite : normalFrameSprite;
        chapterText.gameObject.SetActive(!isEmpty);
        locationText.gameObject.SetActive(!isEmpty);
        dateText.gameObject.SetActive(!isEmpty);
        playTimeText.gameObject.SetActive(!isEmpty);
        emptyText.gameObject.SetActive(isEmpty);

        // Set on every call, whether or not the slot is empty.
        emptyText.color = PauseMenu.color1;
    }

    public void SetAuto(bool isAuto)
    {
        // Auto-save labels use the pause menu's shared color0, and all other slots use white.
        indexText.color = isAuto ? PauseMenu.color0 : Color.white;
    }

    public void SetSelected()
    {
        selectedFrame.gameObject.SetActive(true);
    }
    public void SetNotSelected()
    {
        selectedFrame.gameObject.SetActive(false);
    }
}
