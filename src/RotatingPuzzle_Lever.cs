/*
 * A lever that turns every linked door by that door's own step and direction. It sets PuzzleSolved
 * once all doors report solved, and CheckPuzzle returns that flag.
 */
using UnityEngine;
using System;


[System.Serializable]
public class RotatingPuzzle_Lever : MonoBehaviour
{
    [SerializeField] leverRotate[] doors;
    bool PuzzleSolved;

    public void RotateCW()
    {
        foreach (var item in doors)
        {
            item.door.RotateClockWise(item.rotatePower, item.invert);
        }
        // Solved is checked only after every door has turned, so the check sees the new faces of
        // all doors.
        foreach(var item in doors)
        {
            if (!item.door.getSolved()) return;
        }
        PuzzleSolved = true;
    }

    
    public void RotateCCW()
    {
        foreach (var item in doors)
        {
            item.door.RotateCounterClockwise(item.rotatePower, item.invert);
        }
        foreach (var item in doors)
        {
            if (!item.door.getSolved()) return;
        }
        PuzzleSolved = true;
    }

    public bool CheckPuzzle()
    {
        return PuzzleSolved;
    }
}

[System.Serializable]
public class leverRotate
{
    public RotatingPuzzle_Door door;
    /// <summary>
    /// Each value is the number of quarter turns, used directly as the step in the door's face
    /// arithmetic and angle.
    /// </summary>
    public enum ROTATEPOWER
    {
        DEGREE90 = 1,
        DEGREE180 = 2,
        DEGREE270 = 3
    }
    public ROTATEPOWER rotatePower;
    /// <summary>
    /// When true, the lever's clockwise turn rotates this door counterclockwise and the reverse.
    /// </summary>
    public bool invert;
}
