/*
 * Plays the line through the shared DialogBox rather than writing it with the SayDialog, after
 * optionally playing an animator state and flipping a sprite. OnEnter swaps in the active custom
 * tag markers, then substitutes flowchart variables, and logs the line to the global flowchart
 * under its localisation ID. It then passes the text to DialogBox.instance.Say with a callback
 * that returns a talking animator to idle and calls Continue. Position, pointer and the intro
 * animation are applied after Say is issued, so the flowchart advances only when the dialog
 * finishes.
 */
using System;
using UnityEngine;
using Fungus;
using com.alvaren.asftu;
using com.ootii.Messages;
using DG.Tweening;
using Spine;
using Animation = Spine.Animation;

public class BaseSpaceSay : Say
{
    protected Animator anim;
    protected string animation;
    
    [SerializeField] protected bool lockPosition = true;
    [SerializeField] protected bool clampPosition = true;
    [SerializeField] protected bool showPointer = true;
    [SerializeField] protected bool completeImmediately = false;
    [SerializeField] protected AsftuCharacterName overrideName;
    public bool setCharDirection;
    public bool facingLeft;
    protected SpriteRenderer sr;
    [Tooltip("custom dialog position from default pos")]
    [SerializeField] protected Vector2 customPosition; 
    [Tooltip("if checked position will be independent")]
    [SerializeField] protected bool camPosition;

    public override void OnEnter()
    {
        if (anim && animation != "")
        {
            anim.Play(animation, 0, 0f);
        }

        // With setCharDirection on, sr must already refer to a SpriteRenderer; flipX mirrors the
        // sprite when facingLeft is true.
        if (setCharDirection) sr.flipX = facingLeft;

        // Once the line has been shown showCount times and showAlways is off, the command is
        // skipped and the block moves on.
        if ((!showAlways) && (executionCount >= showCount))
        {
            Continue();
        }
        else
        {
            executionCount++;
            SayDialog sayDialog = SayDialog.GetSayDialog();
            if (sayDialog == null)
            {
                // Without a SayDialog the block still advances instead of stalling on this
                // command.
                Continue();
                return;
            }

            var flowchart = GetFlowchart();

            sayDialog.SetActive(true);

            var text = storyText;

            var activeCustomTags = CustomTag.activeCustomTags;
            // Start symbols are always replaced, but end symbols only when both the end symbol and
            // its replacement are non-empty, so a start-only tag leaves its end marker text alone.
            for (int i = 0; i < activeCustomTags.Count; i++)
            {
                var ct = activeCustomTags[i];
                text = text.Replace(ct.TagStartSymbol, ct.ReplaceTagStartWith);
                if (ct.TagEndSymbol != "" && ct.ReplaceTagEndWith != "")
                {
                    text = text.Replace(ct.TagEndSymbol, ct.ReplaceTagEndWith);
                }
            }

            //Perform variable substitution on the text.
            string subbedText = flowchart.SubstituteVariables(text);
            GlobalFlowchart.GetFlowchart().AddLogDialog(GetI2LocID(), "Atma");
            // The second argument clears the box unless extendPrevious is set; Continue lives in
            // the completion callback, which holds the flowchart until the box reports it is done.
            DialogBox.instance.Say(subbedText, !extendPrevious, waitForClick, fadeWhenDone, true, false, voiceOverClip, delegate
            {
                if (anim)
                    if (anim.GetCurrentAnimatorStateInfo(0).IsName("talk"))
                        anim.Play("idle");

                Continue();
            });
            if (camPosition)
            {
                DialogBox.instance.WorldPosition(customPosition);
            }
            DialogBox.instance.LockPosition = lockPosition;
            DialogBox.instance.UpdatePosition(clampPosition);
            DialogBox.instance.UpdatePointerVisibility(showPointer);
            DialogBox.instance.AnimateIn();
            // Firing the writer's next-line event right after AnimateIn lets the line move on
            // without waiting for the reader.
            if (completeImmediately)
            {
                DialogBox.instance.GetWriter().OnNextLineEvent();
            }
        }
    }

    public override string GetSummary()
    {
        string summary = "";
        
        
        summary += ": ";

        if (extendPrevious)
        {
            // The assignment replaces the leading colon, so summaries read either : "text" or
            // EXTEND: "text".
            summary = "EXTEND: ";
        }
        return summary + "\"" + storyText + "\"";
    }
    
    /// <summary>
    /// Joins the flowchart's localisation ID and this command's string ID with a slash, giving
    /// flowchartId/stringId.
    /// </summary>
    public string GetI2LocID()
    {
        return ParentBlock.GetFlowchart().GetI2LocID() + "/" + GetStringId();
    }
}
