/*
 * Slides a save/load slot panel into view with DOTween, moves a highlight between slots with up
 * and down, and writes or reads the selected slot through AsftuSaveManager. Slot 0 is shown only
 * for loading; when saving it is hidden, and navigation wraps within slots 1 and up. Input is
 * ignored until the slide-in tween finishes and calls Activate.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using com.alvaren.asftu;
using InControl;

public class SaveUIManager : MonoBehaviour
{
    public SaveSlotBar[] slot;
    private Image[] slotImage;
    Color selectedColor = Color.cyan;
    Color idleColor = Color.white;
    /// <summary>
    /// Y targets for the panel: 30 when saving, 0 when loading and 300 when hidden. Awake applies
    /// the hidden value to the local position, while the tweens move the world Y.
    /// </summary>
    private const float savePos = 30f;
    private const float loadPos = 0f;
    private const float initialPos = 300f;

    public bool isActive = false;
    /// <summary>
    /// Decides the starting slot, the wrap range, and whether Confirm saves or loads, so it must
    /// match the panel being shown.
    /// </summary>
    public bool isSaving = false;
    bool isSliding = false;
    int selectedSlot;

    void Awake()
    {
        // Keeps the local x and moves the panel to its hidden height.
        transform.localPosition = new Vector2(transform.localPosition.x, initialPos);
        slotImage = new Image[slot.Length];
        for (int i = 0; i < slot.Length; i++)
        {
            slotImage[i] = slot[i].GetComponent<Image>();
        }
        print("save object position now " + transform.position);
    }

    public void ShowSaveUI()
    {
        slot[0].gameObject.SetActive(false);
        transform.DOMoveY(savePos, 1)
            .SetEase(Ease.OutBack)
            .OnComplete(() => Activate());
    }

    public void ShowLoadUI()
    {
        slot[0].gameObject.SetActive(true);
        transform.DOMoveY(loadPos, 1)
            .SetEase(Ease.OutBack)
            .OnComplete(() => Activate());
    }
    void Activate()
    {
        isActive = true;
        // Saving starts on slot 1 because slot 0 is hidden in save mode.
        selectedSlot = isSaving ? 1 : 0;
        HighlightSlot(selectedSlot);
    }

    void Update()
    {
        if (!isActive) return;
        if (isSliding) return;
        // One slot per press; holding a direction does not repeat.
        if (InputManager.instance.spacejoy.Up.WasPressed)
        {
            ChangeSlot(false);
        }
        else if (InputManager.instance.spacejoy.Down.WasPressed)
        {
            ChangeSlot(true);
        }
    }

    void ChangeSlot(bool isDown)
    {
        // In save mode with 4 slots, Up from 1 gives 0, which wraps to 3, and Down from 3 gives 4,
        // which wraps to 1. Load mode wraps over slots 0 to 3.
        selectedSlot += isDown ? 1 : -1;
        if (isSaving)
        {
            if (selectedSlot >= slot.Length) selectedSlot = 1;
            else if (selectedSlot <= 0) selectedSlot = slot.Length - 1;
        }
        else
        {
            if (selectedSlot >= slot.Length) selectedSlot = 0;
            else if (selectedSlot < 0) selectedSlot = slot.Length - 1;
        }
        HighlightSlot(selectedSlot);

    }

    void HighlightSlot(int slotID)
    {
        foreach(Image i in slotImage)
        {
            i.color = idleColor;
        }
        // Awake fills slotImage in the same order as slot, so one id indexes both arrays.
        slotImage[slotID].color = selectedColor;
    }

    void Confirm()
    {
        if (isSaving)
        {
            Save();
        }
        else
        {
            Load();
        }

    }

    void Save()
    {
        // The map name comes from the scene's MapInfo. The chapter title is CHAPTER_TITLE indexed
        // by the flowchart's General_Chapter integer.
        string mapName = FindObjectOfType<MapInfo>()
            .GetComponent<MapInfo>().MapName;
        string chpDesc = AsftuStatic.CHAPTER_TITLE[GlobalFlowchart.GetFlowchart().GetIntegerVariable("General_Chapter")];
        // Records a Fungus save point first, then writes the slot and the main data.
        Fungus.FungusManager.Instance.SaveManager.AddSavePoint(mapName, chpDesc);
        AsftuSaveManager.Instance.SaveSlot(selectedSlot);
        AsftuSaveManager.Instance.SaveMainData();
        HideUI();
    }

    void Load()
    {
        // The panel starts sliding away before the slot is loaded.
        HideUI();
        AsftuSaveManager.Instance.LoadSlot(selectedSlot);
    }

    public void HideUI()
    {
        isActive = false;
        transform.DOMoveY(initialPos, 1)
            .SetEase(Ease.OutBack);
    }
    void NotSlide()
    {
        isSliding = false;
    }

}
