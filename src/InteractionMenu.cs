/*
 * Runs a pausing carousel menu of interaction choices for the object the player is about to
 * interact with. Open rebuilds optionList from the requested types, one entry per carried item and
 * None entries to fill the slots, then freezes Time.timeScale. Update scrolls currentIndex with
 * wraparound and animates the slots. Confirm starts DoInteractionCoroutine, which turns the chosen
 * entry into Fungus messages named from the target's FungusMessage and the option name, then
 * closes. currentIndex survives between openings until ResetIndex is called, and Open only pulls
 * it back inside the new list.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using InControl;
using com.alvaren.asftu;
using DG.Tweening;
using Fungus;
using FMODUnity;

public class InteractionMenu : MonoBehaviour {
    /// <summary>
    /// Carousel slots, with slot 2 showing the selected entry: UpdateIcons gives slot i the entry
    /// at currentIndex + i - 2.
    /// </summary>
    public InteractionOptionUI[] optionUIArr;

    public GameObject labelContainer;
    public TextMeshProUGUI label;

    List<InteractionOption> optionList = new List<InteractionOption>();

    bool hasInitialized = false;
    /// <summary>
    /// Persists across Open calls, so the menu reopens on the previously chosen position when it is
    /// still valid.
    /// </summary>
    int currentIndex = 0;

    /// <summary>
    /// Set by each Open; when false, neither the cancel button nor choosing a None entry closes the
    /// menu.
    /// </summary>
    bool enableCancel = true;

    [EventRef]
    public string soundOpen = "";
    [EventRef]
    public string soundCancel = "";
    [EventRef]
    public string soundScroll = "";
    [EventRef]
    public string soundSelect = "";

    /// <summary>
    /// Global Fungus message sent when neither the item-specific nor the target's no-item message
    /// was handled.
    /// </summary>
    const string FUNGUSMESSAGE_CANT_DO_INTERACTION = "CantDoInteraction";
    const string FUNGUSMESSAGE_NO_ITEM_INTERACTION = "NoItemInteraction";

    /// <summary>
    /// Records each slot's resting position; Open calls this before AnimateOpen so the tweens
    /// return to those positions.
    /// </summary>
    public void Init() {
        for (int i = 0; i < optionUIArr.Length; i++)
        {
            optionUIArr[i].Init();
        }
    }

    public void Open(List<InteractionOptionType> optionTypeList, bool enableCancel) {
        // The dialog box is hidden while the menu is up, and Close shows it again.
        DialogBox.instance.SetVisibility(false);
        gameObject.SetActive(true);

        Init();

        optionList.Clear();

        for (int i = 0; i < optionTypeList.Count; i++)
        {
            AddInteractionOption(optionTypeList[i]);
        }

        // When the requested list already ends with Item, that entry has already expanded into the
        // carried items and is not added a second time.
        if (optionTypeList.Count == 0 || optionTypeList[optionTypeList.Count - 1] != InteractionOptionType.Item)
        {
            AddInteractionOption(InteractionOptionType.Item);
        }

        // Pads with None entries so the list is at least as long as the slot count and wraparound
        // does not show one option in two slots. Example: 5 slots with Talk and one item gives 2
        // entries, so 3 None entries are added.
        for (int i = optionList.Count; i < optionUIArr.Length; i++)
        {
            AddInteractionOption(InteractionOptionType.None);
        }

        // Steps back until the index is inside the list and not on a None entry, stopping at 0.
        // Example: previous index 4, new list Talk, Item, None, None, None, so the index goes 4 →
        // 3 → 2 → 1.
        while (currentIndex >= optionList.Count || (currentIndex > 0 && optionList[currentIndex].type == InteractionOptionType.None))
        {
            currentIndex--;
        }

        for (int i = 0; i < optionUIArr.Length; i++)
        {
            optionUIArr[i].AnimateOpen();
        }

        UpdateIcons();

        // Freezes gameplay; the slot tweens use unscaled time, so they still play.
        Time.timeScale = 0;

        this.enableCancel = enableCancel;

        FMODSounds.Instance.PlaySFX(soundOpen, 0);
    }

    void AddInteractionOption(InteractionOptionType optionType)
    {
        // Item expands into one entry per carried item name, with the icon read from the item
        // asset at the item path plus that name.
        if (optionType == InteractionOptionType.Item)
        {
            for (int i = 0; i < AsftuStatic.CurrentSessionData.currentItemList.Count; i++)
            {
                string itemName = AsftuStatic.CurrentSessionData.currentItemList[i];
                optionList.Add(new InteractionOption(optionType, itemName, Resources.Load<InteractionItemObject>(InteractionOption.RESOURCE_PATH_ITEM_ICON + itemName).icon));
            }
        }
        else
        {
            // Other types use the enum name as both the option name and the icon asset name; an
            // asset must exist for each name, since .icon is read straight from the load result.
            string name = optionType.ToString();
            optionList.Add(new InteractionOption(optionType, name, Resources.Load<InteractionObject>(InteractionOption.RESOURCE_PATH_ICON + name).icon));
        }
    }

    public void Close(){
        gameObject.SetActive(false);
        DialogBox.instance.SetVisibility(true);

        // Time resumes only when no other pause is required, so a separate pause keeps the game
        // frozen.
        if (!AsftuStatic.NeedToPauseGame) {
            Time.timeScale = 1;
        }
    }

    public void UpdateIcons(){
        for (int i = 0; i < optionUIArr.Length; i++)
        {
            // Example: 6 entries with currentIndex 0 shows entries 4, 5, 0, 1, 2 across five
            // slots.
            optionUIArr[i].SetIcon(optionList[GetNeutralizedIndex(i + currentIndex - 2)].icon);
        }

        // The label is localized from the key "Interaction/" plus the selected entry's name, which
        // for items is the item name.
        label.text = LocalizationManager.GetLocalizedValue("Interaction/" + optionList[GetNeutralizedIndex(currentIndex)].name);
    }

    /// <summary>
    /// Wraps any index into 0..Count-1 by repeatedly adding or subtracting Count, so it expects a
    /// non-empty list. With Count 6, -2 becomes 4 and 7 becomes 1.
    /// </summary>
    int GetNeutralizedIndex(int index)
    {
        while (index >= optionList.Count){
            index = index - optionList.Count;
        }

        while (index < 0)
        {
            index = index + optionList.Count;
        }

        return index;
    }

    public void Update() {
        // Menu input is ignored while the pause menu is open.
        if (!PauseMenu.Instance.isOpen) {
            if (InputManager.instance.spacejoy.Left.WasPressed) {
                currentIndex = GetNeutralizedIndex(currentIndex - 1);
                UpdateIcons();

                // Each slot jumps to its left neighbour's resting position and tweens back. Slot 0
                // has no neighbour, so it starts from its own move-prev offset.
                for (int i = 0; i < optionUIArr.Length; i++)
                {
                    if (i > 0)
                    {
                        optionUIArr[i].AnimateMovePrev(optionUIArr[i - 1].startingPosition);
                    }
                    else
                    {
                        optionUIArr[i].AnimateMovePrev();
                    }
                }

                FMODSounds.Instance.PlaySFX(soundScroll, 0);
            }
            else if (InputManager.instance.spacejoy.Right.WasPressed)
            {
                currentIndex = GetNeutralizedIndex(currentIndex + 1);
                UpdateIcons();

                for (int i = 0; i < optionUIArr.Length; i++)
                {
                    // Mirror of the Left case: each slot starts from its right neighbour's
                    // position, and the last slot starts from its move-next offset.
                    if (i < optionUIArr.Length - 1)
                    {
                        optionUIArr[i].AnimateMoveNext(optionUIArr[i + 1].startingPosition);
                    }
                    else {
                        optionUIArr[i].AnimateMoveNext();
                    }
                }

                FMODSounds.Instance.PlaySFX(soundScroll, 0);
            }else if (InputManager.instance.spacejoy.Confirm.WasPressed){
                StartCoroutine(DoInteractionCoroutine());							
            }else if(InputManager.instance.spacejoy.InputCancel.WasPressed && enableCancel){
                FMODSounds.Instance.PlaySFX(soundCancel, 0);
                Close();
            }
        }
    }

    public bool IsOpen {
        get {
            // True only while this object and all its parents are active; Open and Close toggle
            // this object.
            return gameObject.activeInHierarchy;
        }
    }

    IEnumerator DoInteractionCoroutine()
    {
        InteractionOption currentOption = optionList[currentIndex];
        // A None entry acts as cancel, and does nothing when cancel is disabled.
        if (currentOption.type == InteractionOptionType.None)
        {
            if (enableCancel)
            {
                FMODSounds.Instance.PlaySFX(soundCancel, 0);
                Close();
            }
        }
        else
        {
            InteractableObject toInteract = PlayerController.instance.charInteract.ToInteract;
            // Time is resumed and one frame is yielded before any message is sent, so the Fungus
            // blocks start with the game running.
            Time.timeScale = 1;
            yield return null;

            // Form "<FungusMessage>_<option name>", for example "<FungusMessage>_Talk", or the
            // item name for item entries.
            string fungusMessage = toInteract.FungusMessage + "_" + currentOption.name;
            Debug.Log(fungusMessage);

            if (currentOption.type == InteractionOptionType.Talk || currentOption.type == InteractionOptionType.SpaceDive || currentOption.type == InteractionOptionType.Dive)
            {
                NPCController npcPatrol = toInteract.GetComponent<NPCController>();
                if (npcPatrol != null)
                {
                    npcPatrol.SetPaused(true);
                }
                // flipX becomes true when the player is left of the target.
                if (toInteract.canBeFlipped) {
                    toInteract.spriteRenderer.flipX = PlayerController.instance.transform.position.x < toInteract.transform.position.x;
                }

                // The "_before" message always goes out before any walk, so the flowchart can
                // react before the player moves.
                Flowchart.BroadcastFungusMessage(fungusMessage + "_before");
                if (toInteract.haveInteractPosition)
                {
                    Vector2 targetPos = toInteract.GetInteractPosition();

                    PlayerAutomatedController.SetFacing setFacing = PlayerAutomatedController.SetFacing.SameAsPrevious;

                    var interactableObjetPosX = toInteract.transform.position.x;
                    // The player faces Right when the target is to the right of the walk point,
                    // Left when it is to the left, and keeps the previous facing when both are
                    // equal.
                    if (interactableObjetPosX > targetPos.x)
                    {
                        setFacing = PlayerAutomatedController.SetFacing.Right;
                    }else if (interactableObjetPosX < targetPos.x)
                    {
                        setFacing = PlayerAutomatedController.SetFacing.Left;
                    }

                    // The main message is sent only when the player reaches the point, after this
                    // coroutine has already closed the menu.
                    PlayerController.instance.automatedController.playerMoveToAndSetFace(targetPos.x, setFacing, () => {
                        Flowchart.BroadcastFungusMessage(fungusMessage);
                    });
                }
                else
                {
                    Flowchart.BroadcastFungusMessage(fungusMessage);
                }
            }
            else if (currentOption.type == InteractionOptionType.Item)
            {
                // The bool result is used as a handled flag. An unhandled item message falls back
                // to the target's no-item message, then to the global cannot-do message.
                if (!Flowchart.BroadcastFungusMessage(fungusMessage))
                {
                    if (!Flowchart.BroadcastFungusMessage(toInteract.FungusMessage + "_" + FUNGUSMESSAGE_NO_ITEM_INTERACTION))
                    {
                        Flowchart.BroadcastFungusMessage(FUNGUSMESSAGE_CANT_DO_INTERACTION);
                    }
                }
            }
            else
            {
                Flowchart.BroadcastFungusMessage(fungusMessage);
            }

            FMODSounds.Instance.PlaySFX(soundSelect, 0);
            Close();
        }
    }

    public void ResetIndex() {
        // Makes the next Open start from the first entry.
        currentIndex = 0;
    }
}

[System.Serializable]
public class InteractionOption {
    public static string RESOURCE_PATH_ICON = "Interaction/";
    public static string RESOURCE_PATH_ITEM_ICON = "Interaction/Item/";

    public InteractionOptionType type;
    public string name;
    public Sprite icon;

    public InteractionOption(InteractionOptionType type, string name, Sprite icon) {
        this.type = type;
        this.name = name;
        this.icon = icon;
    }
}
