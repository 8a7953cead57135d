/*
 * A puzzle door that turns about its y axis in quarter turns and tracks its current face as a
 * number from 0 to 3. Each rotation starts a one-second DOTween rotation and at once updates
 * currentFace with wrap-around. The door then counts as solved only while that face equals
 * solveAnswer. The invert flag passed from a lever swaps clockwise and counterclockwise.
 */
using UnityEngine;
using DG.Tweening;

[System.Serializable]
public class RotatingPuzzle_Door : MonoBehaviour
{
    private GameObject doorObject;
    public FACE solveAnswer;
    /// <summary>
    /// Must start between 0 and 3, matching the FACE values; the rotation arithmetic keeps it in
    /// that range from there.
    /// </summary>
    public int currentFace;
    bool isSolved;
    
    

    private const int FRONT = 0;
    private const int RIGHT = 1;
    private const int BACK = 2;
    private const int LEFT = 3;

    // Start is called before the first frame update
    void Start()
    {
        doorObject = this.gameObject;
    }
    private const float timeToRotate = 1;
    public void RotateClockWise(leverRotate.ROTATEPOWER rotatePower, bool INVERT)
    {
        if (INVERT) RotateCCW(rotatePower);
        else RotateCW(rotatePower);
    }
    
    public void RotateCounterClockwise(leverRotate.ROTATEPOWER rotatePower, bool INVERT)
    {
        if (!INVERT) RotateCCW(rotatePower);
        else RotateCW(rotatePower);
    }

    public void RotateCW(leverRotate.ROTATEPOWER rotatePower)
    {
        this.doorObject.transform.DORotate
            (new Vector3(doorObject.transform.eulerAngles.x, doorObject.transform.eulerAngles.y + 90 * (int)rotatePower, doorObject.transform.eulerAngles.z), timeToRotate);
        // Wraps past LEFT back to FRONT; e.g. face 3 turned 180 degrees (power 2) gives (3 + 2) %
        // 4 = 1, RIGHT.
        currentFace = (currentFace + (int)rotatePower) % 4;
        
        if (currentFace == (int)solveAnswer)
        {
            isSolved = true;
        }
        else isSolved = false;
    }
    
    public void RotateCCW(leverRotate.ROTATEPOWER rotatePower)
    {
        this.doorObject.transform.DORotate
            (new Vector3(doorObject.transform.eulerAngles.x, doorObject.transform.eulerAngles.y - 90 * (int)rotatePower, doorObject.transform.eulerAngles.z), timeToRotate);
        // Adding 4 keeps the value non-negative before the modulo, since C# % keeps the sign; e.g.
        // face 1 turned 270 degrees (power 3) gives (1 - 3 + 4) % 4 = 2, BACK.
        currentFace = (currentFace - (int)rotatePower + 4) % 4;
        if(currentFace == (int)solveAnswer)
        {
            isSolved = true;
        }
        else isSolved = false;
    }

    public bool getSolved()
    {
        return isSolved;
    }

    public enum FACE
    {
        FRONT,
        RIGHT,
        BACK,
        LEFT
    }
}
