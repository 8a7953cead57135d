/*
 * Fungus say command that styles the shared dialog box for one speaker before running the
 * inherited say logic. OnEnter finds the speaker's scene object when needed and creates the dialog
 * box from Resources if it is absent. It then makes that box's say dialog the active one, colours
 * it, picks the speaker's animation state and positions the box at the speaker. ConvertFrom fills
 * the same fields from a spreadsheet row.
 */
using com.alvaren.asftu;
using UnityEngine;
using TMPro;
using Fungus;
using UnityEngine.Events;

[CommandInfo("Space Narrative", "Space Say", "Universal ASFTU Say", 0)]
public class SpaceSay : BaseSpaceSay, SpreadsheetFungusCommandConverter
{
    /// <summary>
    /// Chooses the colour and which animation-state field is used. For named speakers it also gives
    /// the scene object name to look for.
    /// </summary>
    [SerializeField]
    private CharSay spaceCharacter = CharSay.Atma;


    /// <summary>
    /// For named characters this is found by name on the first run and kept. For an NPC it must be
    /// set here or by ConvertFrom.
    /// </summary>
    [SerializeField]
    private Transform charPos;
    /// <summary>
    /// Only the state field that matches spaceCharacter is read.
    /// </summary>
    [SerializeField]
    private AnimationStateErik erikState = AnimationStateErik.sameAsPrevious;
    [SerializeField]
    private AnimationStateLulu luluState = AnimationStateLulu.sameAsPrevious;
    [SerializeField]
    private AnimationStateMarin marinState = AnimationStateMarin.sameAsPrevious;
    [SerializeField]
    private AnimationStateNirmala nirmalaState = AnimationStateNirmala.sameAsPrevious;
    [SerializeField]
    private AnimationStateAtma atmaState = AnimationStateAtma.sameAsPrevious;
    [SerializeField]
    private AnimationStateRaya rayaState = AnimationStateRaya.sameAsPrevious;

    /// <summary>
    /// Resources path of the dialog box prefab that is spawned when none exists.
    /// </summary>
    private const string dialogBoxPath = "say Dialog/DialogBox";

    private static Color COLOR_ATMA = new Color32(123, 126, 197, 255);
    private static Color COLOR_RAYA = new Color32(29, 151, 173, 255);
    private static Color COLOR_NIRMALA = new Color32(229, 181, 034, 255);
    private static Color COLOR_ERIK = new Color32(142, 135, 051, 255);
    private static Color COLOR_LULU = new Color32(215, 127, 176, 255);
    private static Color COLOR_MARIN = new Color32(241, 095, 095, 255);
    private static Color COLOR_NPC = new Color32(210, 210, 210, 255);


    /// <summary>
    /// Unity serializes these as their numbers, so changing a value changes the speaker in saved
    /// commands. The value 6 is unused and Npc is 7.
    /// </summary>
    public enum CharSay
    {
        Atma = 0,
        Raya = 1,
        Nirmala = 2,
        Erik = 3,
        Marin = 4,
        Lulu = 5,
        Npc = 7
    }

    public override void OnEnter()
    {
        // A named speaker is looked up by its enum name, so Atma finds the object called "Atma".
        // The lookup runs only when no transform is set and the camera position is off.
        if (spaceCharacter != CharSay.Npc)
        {
            if (!camPosition && charPos == null)
            {
                charPos = GameObject.Find(spaceCharacter.ToString()).transform;
                anim = charPos.GetComponent<Animator>();
            }
        }

        // Everything below reads DialogBox.instance, so the prefab is created first when it is
        // missing.
        if (DialogBox.instance == null)
            Instantiate(Resources.Load(dialogBoxPath));
        

        // Making this box the active say dialog points the inherited say logic at it.
        SayDialog.ActiveSayDialog = DialogBox.instance.sayDialog;
        DialogBox.instance.SetColor(GetDialogBoxColor());

        AnimateCharacter();
        // Without a speaker transform, the box keeps its previous position and sr is not updated.
        if (charPos)
        {
            DialogBox.instance.Position(charPos.position, customPosition);
            sr = charPos.GetComponent<SpriteRenderer>();
        }

        // Called last, so the base command sees the dialog, colour, animation and position set
        // above.
        base.OnEnter();
    }

    private void AnimateCharacter()
    {
        // Npc falls to the default case and leaves the inherited animation field unchanged.
        switch (spaceCharacter)
        {
            case CharSay.Atma:
                animation = atmaState.ToString();
                break;
            case CharSay.Raya:
                animation = rayaState.ToString();
                break;
            case CharSay.Nirmala:
                animation = nirmalaState.ToString();
                break;
            case CharSay.Erik:
                animation = erikState.ToString();
                break;
            case CharSay.Lulu:
                animation = luluState.ToString();
                break;
            case CharSay.Marin:
                animation = marinState.ToString();
                break;
            default:
                break;
        }
    }

    private Color GetDialogBoxColor()
    {
        // Any value without its own case, which here means Npc, gets the neutral grey.
        switch (spaceCharacter)
        {
            case CharSay.Atma:
                return COLOR_ATMA;
            case CharSay.Raya:
                return COLOR_RAYA;
            case CharSay.Nirmala:
                return COLOR_NIRMALA;
            case CharSay.Erik:
                return COLOR_ERIK;
            case CharSay.Lulu:
                return COLOR_LULU;
            case CharSay.Marin:
                return COLOR_MARIN;
            default:
                return COLOR_NPC;
        }
    }

    public override Color GetButtonColor()
    {
        switch (spaceCharacter)
        {
            case CharSay.Atma:
                return COLOR_ATMA;
            case CharSay.Raya:
                return COLOR_RAYA;
            case CharSay.Nirmala:
                return COLOR_NIRMALA;
            case CharSay.Erik:
                return COLOR_ERIK;
            case CharSay.Lulu:
                return COLOR_LULU;
            case CharSay.Marin:
                return COLOR_MARIN;
            default:
                return COLOR_NPC;
        }
    }

    public override string GetSummary()
    {
        string summary = "";

        // An NPC is labelled by its transform name, or not at all without one. Atma saying Hi
        // gives Atma:"Hi", while an NPC with no transform gives just "Hi".
        if (spaceCharacter == CharSay.Npc)
        {
            if (charPos != null)
            {
                summary = charPos.name + ":";
            }
        }
        else
        {
            summary = spaceCharacter.ToString() + ":";
        }

        return summary + "\"" + storyText + "\"";
    }

    public override string GetDescription()
    {
        // A non-zero override name wins over the speaker mapping.
        if (this.overrideName != 0)
            return this.overrideName.ToString();

        switch (spaceCharacter)
        {
            case CharSay.Atma:
                return AsftuCharacterName.Atma.ToString();
            case CharSay.Erik:
                return AsftuCharacterName.Erik.ToString();
            case CharSay.Lulu:
                return AsftuCharacterName.Lulu.ToString();
            case CharSay.Marin:
                return AsftuCharacterName.Marin.ToString();
            case CharSay.Nirmala:
                return AsftuCharacterName.Nirmala.ToString();
            case CharSay.Raya:
                return AsftuCharacterName.Raya.ToString();
            // An NPC takes its name from an AsftuCharacter on its transform, and otherwise gets
            // _none.
            case CharSay.Npc:
                if (charPos != null)
                {
                    AsftuCharacter character = charPos.GetComponent<AsftuCharacter>();
                    if (character != null)
                    {
                        return character.characterName.ToString();
                    }
                }
                return AsftuCharacterName._none.ToString();
            default:
                break;
        }
        return AsftuCharacterName._none.ToString();
    }
    
    public void ConvertFrom(SpreadSheetFungusCommand command)
    {
        // Column 0 must match a speaker name with exact case; anything else, such as "atma",
        // becomes Npc.
        spaceCharacter = SpreadSheetFungusCommandConverterUtility.ParseEnum(command.GetArg(0), CharSay.Npc);
        storyText = command.GetArg(1);
        // Column 2 sets only the matching character's state, and an undefined name gives
        // sameAsPrevious.
        switch (spaceCharacter)
        {
            case CharSay.Atma:
                atmaState = SpreadSheetFungusCommandConverterUtility.ParseEnum(command.GetArg(2), AnimationStateAtma.sameAsPrevious);
                break;

            case CharSay.Raya:
                rayaState = SpreadSheetFungusCommandConverterUtility.ParseEnum(command.GetArg(2), AnimationStateRaya.sameAsPrevious);
                break;

            case CharSay.Nirmala:
                nirmalaState = SpreadSheetFungusCommandConverterUtility.ParseEnum(command.GetArg(2), AnimationStateNirmala.sameAsPrevious);
                break;        
                
            case CharSay.Erik:
                erikState = SpreadSheetFungusCommandConverterUtility.ParseEnum(command.GetArg(2), AnimationStateErik.sameAsPrevious);
                break;

            case CharSay.Lulu:
                luluState = SpreadSheetFungusCommandConverterUtility.ParseEnum(command.GetArg(2), AnimationStateLulu.sameAsPrevious);
                break;

            case CharSay.Marin:
                marinState = SpreadSheetFungusCommandConverterUtility.ParseEnum(command.GetArg(2), AnimationStateMarin.sameAsPrevious);
                break;

            case CharSay.Npc:
                // For an NPC, column 0 is also used as the name of the scene object to find; with
                // none of that name the line has no speaker transform.
                charPos = GameObject.Find(command.GetArg(0))?.transform;
                break;
        }

        // Columns 3, 4 and 6 set facing and camera placement, and column 5 is not read.
        setCharDirection = command.GetArgAsBool( 3, false);
        facingLeft = command.GetArgAsBool( 4, true);
        // Every converted line is always shown, fades when done, waits for a click and has no
        // custom offset.
        showAlways = true;
        fadeWhenDone = true;
        waitForClick = true;
        customPosition.x = 0;
        customPosition.y = 0;
        camPosition = command.GetArgAsBool( 6, false);
    }
}
