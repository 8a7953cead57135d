/*
 * Fungus command that places a transform at a stored position at once, in world or local space,
 * and can hold one coordinate at its current value.
 */
using Fungus;
using DG.Tweening;
using UnityEngine;

[CommandInfo("Transform","SetObjectPosition","SetObjectPosition")]
public class SetObjectPosition : Command
{
    public Transform targetObject;
    public AxisEnum direction;
    public bool isLocal = false;
    public Vector3 pos;


    public override void OnEnter()
    {
        if (isLocal)
        {
            // The held coordinate is written back into pos itself, so the field keeps it
            // afterwards. X keeps the current y, and Y keeps the current x.
            if (direction == AxisEnum.X)
            {
                pos.y = targetObject.transform.localPosition.y;
            }
            else if (direction == AxisEnum.Y)
            {
                pos.x = targetObject.transform.localPosition.x;
            }
            // Unlike the tween command, z comes from pos rather than from the object's current z.
            targetObject.transform.localPosition = pos;
        }
        else
        {
            if (direction == AxisEnum.X)
            {
                pos.y = targetObject.transform.position.y;
            }
            else if (direction == AxisEnum.Y)
            {
                pos.x = targetObject.transform.position.x;
            }
            targetObject.transform.position = pos;
        }
        Continue();
    }

    public override string GetSummary()
    {
        string s = "";

        if (targetObject) s += targetObject.name;
        s = s + " move to " + pos;
        return s;
    }

}
