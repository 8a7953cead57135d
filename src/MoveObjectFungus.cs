/*
 * Fungus command that moves a transform toward a 2D target in world or local space. It uses a
 * DOTween tween, or moves instantly when the duration is zero. The current z is always kept, and
 * the axis setting can hold one coordinate at its present value. With waitForCompletion the block
 * resumes from the tween's completion callback; otherwise it continues while the tween runs.
 */
using Fungus;
using System;
using DG.Tweening;
using UnityEngine;

[CommandInfo("Transform","MoveObjectFungus","Tween move object to target")]
public class MoveObjectFungus : Command
{
    public Transform objectToMove;
    public AxisEnum direction;
    public bool isLocal = false;
    public Vector2 position;
    public float duration;
    public Ease ease;
    public bool waitForCompletion;


    public override void OnEnter()
    {
        // The Vector2 converts with z set to 0, which is replaced by the object's current z below.
        Vector3 goal = position;

        if(isLocal)
        {
            goal.z = objectToMove.localPosition.z;
            // X moves along x only, so target (5,2) from (1,1) gives goal (5,1). Y does the
            // reverse, and any other axis value uses both coordinates.
            if (direction == AxisEnum.X)
            {
                goal.y = objectToMove.transform.localPosition.y;
            }
            else if (direction == AxisEnum.Y)
            {
                goal.x = objectToMove.transform.localPosition.x;
            }

            // Exactly zero sets the position directly and continues in the same frame.
            if (duration.Equals(0))
            {
                objectToMove.transform.localPosition = goal;
                Continue();
            }
            else
            {
                // Continue runs from OnComplete, so the block waits for the tween to finish.
                if (waitForCompletion) objectToMove.DOLocalMove(goal, duration).SetEase(ease).OnComplete(() => Continue());
                else
                {
                    objectToMove.DOLocalMove(goal, duration).SetEase(ease);
                    Continue();
                }
            }
        }
        else
        {
            goal.z = objectToMove.position.z;

            if (direction == AxisEnum.X)
            {
                goal.y = objectToMove.transform.position.y;
            }
            else if (direction == AxisEnum.Y)
            {
                goal.x = objectToMove.transform.position.x;
            }

            if (duration.Equals(0))
            {
                objectToMove.transform.position = goal;
                Continue();
            }
            else
            {
                if (waitForCompletion) objectToMove.DOMove(goal, duration).SetEase(ease).OnComplete(() => Continue());
                else
                {
                    objectToMove.DOMove(goal, duration).SetEase(ease);
                    Continue();
                }
            }       
        }

    }

    public override string GetSummary()
    {
        string s = "";

        if (objectToMove) s += objectToMove.name;
        s = s + " move to " + position;
        s = s + " for " + duration + " using " + ease.ToString() + " and ";
        if (waitForCompletion) s += "wait for completion";
        else s += "doesn't wait";

        return s;
    }

    public override Color GetButtonColor()
    {
        return Color.grey;
    }

}
