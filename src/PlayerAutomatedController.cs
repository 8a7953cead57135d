/*
 * Moves the player by script for cutscenes. Init stores the player and its Animator, then disables
 * this component. Each move coroutine enables it, pauses the Fungus writer, turns the player and
 * waits TURNINGTIME. It then tweens x linearly while "walk" plays and switches to "idle". Last, it
 * sets the final facing, calls player.notTurning, unpauses the writer and disables itself again.
 * Because of this, the enabled state shows whether a move is running.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using com.alvaren.asftu;

public class PlayerAutomatedController : MonoBehaviour
{
    public enum objPivotPoint
    {
        Up      =0,
        Middle  =1,
        Down    =2
    };
    PlayerController player;
    Animator playerAnim;

    bool isMoving;
    bool isFacingRight;
    float xPosTarget;

    AudioSource source;
    const float TURNINGTIME = 0.35f;
    private const float PLAYER_DESTINATION_MARGIN_TO_WALK = 0.05f;

    public enum SetFacing
    {
        Left = 0,
        Right = 1,
        SameAsPrevious = 2
    };

    public void Init(PlayerController player)
    {
        this.player = player;
        playerAnim = player.GetComponent<Animator>();

        this.enabled = false;
    }

    public void endTurning()
    {
        player.notTurning();
    }
    
    public void setPlayerAnim(string animState)
    {
        playerAnim.Play(animState);
    }

    public void playerMoveTo(float xPos)
    {
        // Nothing stops a second move from starting while one is running.
        StartCoroutine(processMoveTo(xPos));
    }

    public void playerMoveToSetFace(float xPos, SetFacing setFacing)
    {
        StartCoroutine(processMoveTo(xPos,setFacing));
    }

    public void playerMoveToAndSetFace(float xPos, SetFacing setFacing, System.Action completeAction)
    {
        StartCoroutine(processMoveTo(xPos,setFacing,completeAction));
    }

    IEnumerator processMoveTo(float xPos)
    {
        this.enabled = true;
        Fungus.Writer.Paused = true;

        // This local shadows the field of the same name.
        bool isFacingRight;
        if (xPos > player.transform.position.x)
        {
            isFacingRight = true;
            // The turning wait happens only when the direction actually changes.
            if (player.CurrentDirection!=PlayerController.Direction.Right)
            {
                player.SetDirection(PlayerController.Direction.Right);
                yield return new WaitForSeconds(TURNINGTIME);
            }
        }
        else
        {
            isFacingRight = false;
            if (player.CurrentDirection !=PlayerController.Direction.Left)
            {
                
                player.SetDirection(PlayerController.Direction.Left);
                yield return new WaitForSeconds(TURNINGTIME);
            }
        }

        float desiredPos = xPos - player.transform.position.x;
        // Duration equals the distance, so speed is one unit per second: walking from x 2 to x 5
        // takes 3 s.
        float desiredTime = Mathf.Abs(desiredPos);

        playerAnim.Play("walk");
        player.transform.DOMoveX(xPos, desiredTime).SetEase(Ease.Linear);
        yield return new WaitForSeconds(desiredTime);
        playerAnim.Play("idle");

        // After arriving, the player turns to the opposite of the walking direction, for example
        // facing right after walking left.
        if (!isFacingRight)
        {
            player.SetDirection(PlayerController.Direction.Right);
            yield return new WaitForSeconds(TURNINGTIME);
        }
        else
        {
            player.SetDirection(PlayerController.Direction.Left);
            yield return new WaitForSeconds(TURNINGTIME);
        }       

        endTurning();
        Fungus.Writer.Paused = false;
        this.enabled = false;
    }

    IEnumerator processMoveTo(float xPos,SetFacing setFacing,System.Action completeAction = null)
    {
        this.enabled = true;
        Fungus.Writer.Paused = true;

        playerAnim.Play("idle");
        float desiredPos = xPos - player.transform.position.x;
        // Gaps of 0.05 or less skip turning and walking, and only the final facing is applied.
        if (Mathf.Abs(desiredPos)>PLAYER_DESTINATION_MARGIN_TO_WALK)
        {
            // For example, 3 units with a SPEED_WALK of 2 takes 1.5 s.
            float desiredTime = Mathf.Abs(desiredPos)/player.SPEED_WALK;

            if (xPos > player.transform.position.x)
            {              
                // Unlike the other overload, this path waits TURNINGTIME even when the player
                // already faces that way.
                player.SetDirection(PlayerController.Direction.Right);
                yield return new WaitForSeconds(TURNINGTIME);
            }
            else
            {                
                player.SetDirection(PlayerController.Direction.Left);
                yield return new WaitForSeconds(TURNINGTIME);
            }

            playerAnim.Play("walk");
            player.transform.DOMoveX(xPos, desiredTime).SetEase(Ease.Linear);
            print("desired time "+ desiredTime);
            yield return new WaitForSeconds(desiredTime);
            playerAnim.Play("idle");
        }

        // SameAsPrevious matches no case, so facing is unchanged, but the TURNINGTIME wait below
        // still happens.
        switch (setFacing)
        {
            case SetFacing.Left:
                player.SetDirection(PlayerController.Direction.Left);
                break;
            case SetFacing.Right:
                player.SetDirection(PlayerController.Direction.Right);
                break;
        }
        yield return new WaitForSeconds(TURNINGTIME);

        endTurning();
        Fungus.Writer.Paused = false;
        // Runs after the writer is unpaused but while the component is still enabled.
        if (completeAction!=null)
        {
            completeAction();
        }
        this.enabled = false;
    }

    public void playerFaceCenterOfInteraction(Transform center)
    {
        // An equal x falls to the else branch and faces left.
        if (center.position.x > player.transform.position.x)
        {
            player.SetDirection(PlayerController.Direction.Right);
        }
        else
        {
            player.SetDirection(PlayerController.Direction.Left);
        }
        
    }
}
