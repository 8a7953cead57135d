/*
 * Drives the stealth character. It turns held left and right input into a direction and switches
 * between crouching and walking poses with reversible transition animations. It moves only once a
 * walk transition has finished, and it reports whether it is exposed. The minigame calls
 * UpdateDefault each frame and reads exposedIcon and inTeacherArea. Trigger callbacks from teacher
 * areas and exposed areas feed the fields behind exposure.
 */
using UnityEngine;
using com.alvaren.asftu;

public class MinigameStealthAtmaController : MonoBehaviour
{
    /// <summary>
    /// True while a pose-change animation plays. StartCrouch and StartWalk clear it, and walking
    /// movement waits for it to be false.
    /// </summary>
    public bool isTransitioning = false;

    public enum State
    {
        Crouch,
        Walk,
    }
    public State state;

    public Animator animator;

    public SpriteRenderer sr;
    public float speed;
    /// <summary>
    /// Null means no direction is held, which makes the character crouch.
    /// </summary>
    PlayerController.Direction? currentDirectionKey;

    public GameObject exposedIcon;
    public MinigameStealthTeacherController inTeacherArea;
    public void ChangeStateToCrouch()
    {
        
        if (state == State.Walk)
        {
            if (isTransitioning)
            {
                AnimatorStateInfo info = animator.GetCurrentAnimatorStateInfo(0);
                // Reversing mid-transition starts crouch at the mirrored point, so 30% into
                // crouchToWalk resumes at 70% of crouch and the pose doesn't jump.
                animator.Play("crouch", -1, 1f - Mathf.Clamp(info.normalizedTime, 0f, 1f));
            }
            else
            {
                isTransitioning = true;
                animator.Play("crouch", -1, 0f);
            }
        }
        // Applies the new animator state at once, so state info read later in the same frame
        // reflects it.
        animator.Update(0f);

        state = State.Crouch;
    }
    public void ChangeStateToWalk()
    {


        if (state == State.Crouch)
        {
            if (isTransitioning)
            {
                AnimatorStateInfo info = animator.GetCurrentAnimatorStateInfo(0);
                animator.Play("crouchToWalk", -1, 1f - Mathf.Clamp(info.normalizedTime, 0f, 1f));
            }
            else
            {
                isTransitioning = true;
                animator.Play("crouchToWalk", -1, 0f);
            }
        }
        animator.Update(0f);

        state = State.Walk;
    }
    public void StartCrouch()
    {
        isTransitioning = false;
    }

    public void StartWalk()
    {
        isTransitioning = false;
    }

    public bool isTouchingExposedArea = false;

    public void UpdateDefault(float deltaTime)
    {
        // The most recently pressed key sets the direction.
        if (InputManager.instance.CheckIfInputLeftWasPressed())
        {
            currentDirectionKey = PlayerController.Direction.Left;
        }
        else if (InputManager.instance.CheckIfInputRightWasPressed())
        {
            currentDirectionKey = PlayerController.Direction.Right;
        }

        // On release, the direction falls back to the other key if it is still held; otherwise it
        // is cleared.
        if (currentDirectionKey == PlayerController.Direction.Left)
        {
            if (!InputManager.instance.CheckIfInputLeftIsPressed())
            {
                if (InputManager.instance.CheckIfInputRightIsPressed())
                {
                    currentDirectionKey = PlayerController.Direction.Right;
                }
                else
                {
                    currentDirectionKey = null;
                }
            }
        }
        else if (currentDirectionKey == PlayerController.Direction.Right)
        {
            if (!InputManager.instance.CheckIfInputRightIsPressed())
            {
                if (InputManager.instance.CheckIfInputLeftIsPressed())
                {
                    currentDirectionKey = PlayerController.Direction.Left;
                }
                else
                {
                    currentDirectionKey = null;
                }
            }
        }

        if (currentDirectionKey != null)
        {
            if (state != State.Walk)
            {
                ChangeStateToWalk();
            }

            // Facing is stored in flipX, which UpdateWalk also reads to choose the move direction.
            sr.flipX = currentDirectionKey == PlayerController.Direction.Left;
        }
        else
        {
            if (state != State.Crouch)
            {
                ChangeStateToCrouch();
            }
        }

        // No movement happens during a transition, even though state already says Walk.
        if (!isTransitioning)
        {
            if (state == State.Walk)
            {
                UpdateWalk(deltaTime);
            }
        }

        exposedIcon.gameObject.SetActive(CheckIfExposed());

        // When an interaction is available, the press triggers it and disables this component.
        if(InputManager.instance.spacejoy.InteractMove.WasPressed && PlayerController.instance.charInteract.ToInteract != null)
        {
            PlayerController.instance.charInteract.InteractButtonDown();
            this.enabled = false;
        }
    }

    void UpdateWalk(float deltaTime)
    {
        Vector3 pos = transform.position;
        if (sr.flipX)
        {
            // speed is in units per second and is scaled by the frame time passed in.
            pos.x -= speed * deltaTime;
        }
        else
        {
            pos.x += speed * deltaTime;
        }
        transform.position = pos;

    }
    
    public void stepSound(){
    }

    /// <summary>
    /// Only objects carrying MinigameStealthExposedArea set the flag.
    /// </summary>
    public void OnTriggerEnter2D(Collider2D col)
    {
        if(col.gameObject.GetComponent<MinigameStealthExposedArea>() != null)
        {
            isTouchingExposedArea = true;
        }
    }

    /// <summary>
    /// Leaving such an object clears the flag.
    /// </summary>
    public void OnTriggerExit2D(Collider2D col)
    {
        if (col.gameObject.GetComponent<MinigameStealthExposedArea>() != null)
        {
            isTouchingExposedArea = false;
        }
    }

    /// <summary>
    /// Exposure needs a teacher area, and touching an exposed area always exposes. A settled pose
    /// exposes only when walking. Mid-transition the halfway point decides: rising to walk exposes
    /// from 0.5 on, and dropping to crouch exposes until 0.5.
    /// </summary>
    public bool CheckIfExposed()
    {
        if (inTeacherArea != null)
        {
            if (isTouchingExposedArea)
            {
                return true;
            }
            else if (isTransitioning)
            {
                AnimatorStateInfo info = animator.GetCurrentAnimatorStateInfo(0);
                if (state == State.Walk)
                {
                    return info.normalizedTime >= 0.5f;
                }
                else if (state == State.Crouch)
                {
                    return info.normalizedTime < 0.5f;
                }
            }
            else
            {
                return state == State.Walk;
            }
            
        }
        return false;
    }
}
