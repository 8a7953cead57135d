/*
 * Fungus commands that act on the singleton PlayerController: walking to an interactable, toggling
 * visibility and control, playing animations, and setting facing and position. Most call Continue
 * right away. MovePlayerToInteract hands Continue to the automated controller as a completion
 * callback, SetPlayerAnimation can wait in a coroutine, and SetPlayerPosition can wait for a
 * DOTween move. Facing is set through SpriteRenderer.flipX, where true means facing left.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Fungus;
using com.alvaren.asftu;
using DG.Tweening;

[CommandInfo("Space MC Control", "MovePlayerToInteract", "MovePlayerToInteract", 0)]
public class MovePlayerToInteract : Command
{
    [SerializeField] protected InteractableObject interactableObjet;

    public override void OnEnter()
    {
        Vector2 targetPosition = interactableObjet.GetInteractPosition();
        // When the object and the interact point share an x, the player keeps the previous facing.
        PlayerAutomatedController.SetFacing facing = PlayerAutomatedController.SetFacing.SameAsPrevious;

        float posSelfX = interactableObjet.transform.position.x;
        // The player ends up facing the object: with the object at x 5 and the point at x 3, the
        // point lies to the left, so the facing is Right.
        if (posSelfX > targetPosition.x)
        {
            facing = PlayerAutomatedController.SetFacing.Right;
        }
        else if (posSelfX < targetPosition.x)
        {
            facing = PlayerAutomatedController.SetFacing.Left;
        }

        PlayerController.instance.automatedController.playerMoveToAndSetFace(targetPosition.x, facing, Continue);
    }

    public override string GetSummary()
    {
        if (interactableObjet != null)
        {
            return interactableObjet.name;
        }
        else
        {
            return "";
        }
    }
}

[CommandInfo("Space MC Control", "SetPlayerActive", "Make the main character appearance active or not", 0)]
public class SetPlayerActive : Command
{
    [Tooltip("Set the main chracter can be controlled or not by these mark")]
    [SerializeField] protected bool active;

    public override void OnEnter()
    {
        // The player is put into Idle first; then control, sprite and collider are all switched by
        // the same flag.
        PlayerController.instance.ChangeState(PlayerController.State.Idle);
        PlayerController.instance.isControllable = active;
        PlayerController.instance.GetComponent<SpriteRenderer>().enabled = active;
        PlayerController.instance.GetComponent<BoxCollider2D>().enabled = active;
        Continue();
    }

    public override string GetSummary()
    {
        return active.ToString();
    }
}

[CommandInfo("Space MC Control", "SetPlayer Animation", "Make Main Character can be controlled or not", 0)]
public class SetPlayerAnimation : Command
{
    [Tooltip("Set the main chracter can be controlled or not by these mark")]
    [SerializeField] protected AnimationStateAtma animState;

    [Tooltip("Wait for x seconds after animation started playing")]
    [SerializeField] protected float waitDuration;

    public override void OnEnter()
    {
        // The enum value's name is passed as the animation name, so enum names must match the
        // player's animation names.
        PlayerController.instance.SetAnimation(animState.ToString());

        // A zero or negative wait continues at once; otherwise Waiting continues after
        // waitDuration seconds of scaled game time.
        if (waitDuration > 0)
        {
            StartCoroutine(Waiting());
        }
        else Continue();
    }


    IEnumerator Waiting()
    {
        yield return new WaitForSeconds(waitDuration);
        Continue();
    }

    public override string GetSummary()
    {
        return ": " + animState.ToString();
    }
}

[CommandInfo("Space MC Control", "SetPlayerControl", "Make Main Character can be controlled or not", 0)]
public class SetPlayerControl : Command
{
    [Tooltip("Set the main chracter can be controlled or not by these mark")]
    [SerializeField] protected bool IsControllable;

    public override void OnEnter()
    {
        // Control is switched through AsftuStatic rather than by setting PlayerController fields
        // directly.
        AsftuStatic.SetPlayerControl(IsControllable);
        Continue();
    }

    public override string GetSummary()
    {
        return IsControllable.ToString();
    }
}

[CommandInfo("Space MC Control", "Set Player Direction", "Facing right or left via sprite renderer", 0)]
public class SetPlayerDirection : Command
{
    public bool isFacingLeft;
    private SpriteRenderer sr;

    public override void OnEnter()
    {
        // The renderer is fetched again on each execution, so a replaced player object is still
        // found.
        sr = PlayerController.instance.GetComponent<SpriteRenderer>();
        sr.flipX = isFacingLeft;
        Continue();
    }

    public override string GetSummary()
    {
        if (isFacingLeft) return "Left";
        else return "right";
    }
}

[CommandInfo("Space MC Control", "SetPlayerDirectionToObject", "SetPlayerDirectionToObject", 0)]
public class SetPlayerDirectionToObject : Command
{
    public Transform objectTransform;

    public override void OnEnter()
    {
        // Faces left only when the object is strictly left of the player; at equal x the player
        // faces right.
        PlayerController.instance.GetComponent<SpriteRenderer>().flipX = objectTransform.transform.position.x < PlayerController.instance.transform.position.x;
        Continue();
    }

    public override string GetSummary()
    {
        if (objectTransform != null)
        {
            return objectTransform.name;
        }
        else return "";
    }
}

[CommandInfo("Space MC Control", "SetPlayerPosition", "SetPlayerPosition", 0)]
public class SetPlayerPosition : Command
{
    [Tooltip("Set the main chracter can be controlled or not by these mark")]
    [SerializeField] protected Vector2 position;
    [SerializeField] protected bool positionIsRelative = false;
    [SerializeField] protected float duration;
    [SerializeField] protected bool WaitForCompletion;

    private enum AnimationType
    {
        SameAsPrevious,
        Walk,
        Run
    }

    [SerializeField] private AnimationType animationType = AnimationType.SameAsPrevious;
    [SerializeField] protected DG.Tweening.Ease ease = Ease.Linear;
    public override void OnEnter()
    {
        // The Vector2 becomes a Vector3 with z 0. Relative mode adds the whole player position, so
        // (2,0) from (5,1,-1) gives (7,1,-1), while absolute mode copies only the player's z.
        Vector3 pos = position;

        if (positionIsRelative)
        {
            pos = pos + PlayerController.instance.transform.position;
        } else
        {
            pos.z = PlayerController.instance.transform.position.z;
        }

        // A zero duration teleports and continues; any other duration tweens the move.
        if (duration.Equals(0))
        {
            PlayerController.instance.transform.position = pos;
            Continue();
        }
        else
        {
            if (animationType == AnimationType.Walk)
            {
                PlayerController.instance.SetAnimation("walk");
            }
            else if (animationType == AnimationType.Run)
            {
                PlayerController.instance.SetAnimation("run");
            }
            // Only the waiting branch returns the player to idle; without waiting, the walk or run
            // animation keeps playing after the move.
            if (WaitForCompletion)
                PlayerController.instance.transform.DOMove(pos, duration, false).SetEase(ease).OnComplete(delegate
                {
                    PlayerController.instance.SetAnimation("idle");
                    Continue();
                });
            else
            {
                PlayerController.instance.transform.DOMove(pos, duration, false).SetEase(ease);
                Continue();
            }
                

        }
    }

    public override string GetSummary()
    {
        // The summary shows the configured offset or target, not the resolved position.
        return "Player to " + position.ToString() + " for " + duration;
    }
}
