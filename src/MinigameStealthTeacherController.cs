/*
 * Runs a teacher's look cycle as a small state machine with timed states. UpdateDefault counts the
 * timer down only in Search and LookBehind. Search ends in Suspicious, and LookBehind ends in
 * LookBehindToSearch. Suspicious and LookBehindToSearch have no timer here and last until
 * ChangeState or ChangeStateToSearch is called again. Trigger callbacks tell the stealth character
 * which teacher area it stands in.
 */
using UnityEngine;

public class MinigameStealthTeacherController : MonoBehaviour
{
    public enum State
    {
        Search,
        Suspicious,
        LookBehind,
        LookBehindToSearch
        
    }
    public State state;

    public Animator animator;

    private float timer;
    public bool active = false;
    public void UpdateDefault(float deltaTime)
    {
        switch (state)
        {
            case State.Search:
                UpdateTalk(deltaTime);
                break;
            case State.LookBehind:
                UpdateLookBehind(deltaTime);
                break;
        }
    }

    public void UpdateTalk(float deltaTime)
    {
        timer -= deltaTime;

        if (timer <= 0)
        {
            ChangeState(State.Suspicious);
        }
    }

    public void UpdateLookBehind(float deltaTime)
    {
        timer -= deltaTime;

        if (timer <= 0)
        {
            ChangeState(State.LookBehindToSearch);
        }
    }
    public void ChangeState(State targetState)
    {
        
        switch (targetState)
        {
            case State.Search:
                // Integer Random.Range excludes the upper bound, so a new search lasts 2, 3 or 4
                // seconds.
                ChangeStateToSearch(Random.Range(2, 5));

                break;
            case State.Suspicious:
                animator.Play("Suspicious");
                break;
            case State.LookBehind:
                // The teacher looks behind for 1 to 4 whole seconds.
                timer = Random.Range(1, 5);
                animator.Play("LookBehind");
                break;
            case State.LookBehindToSearch:
                animator.Play("LookBehindToSearch");
                break;
        }
        
        // For Search this repeats what ChangeStateToSearch already set.
        state = targetState;
    }
    
    public void ChangeStateToSearch(float targetTimer)
    {
        state = State.Search;
        animator.Play("Search");
        timer = targetTimer;
    }

    /// <summary>
    /// The link is reassigned on every overlapping physics step, not only on entry.
    /// </summary>
    public void OnTriggerStay2D(Collider2D collider)
    {
        MinigameStealthAtmaController atma = collider.GetComponent<MinigameStealthAtmaController>();
        if (atma != null)
        {
            active = true;
            atma.inTeacherArea = this;
        }
    }

    public void OnTriggerExit2D(Collider2D collider)
    {
        MinigameStealthAtmaController atma = collider.GetComponent<MinigameStealthAtmaController>();
        if (atma != null)
        {
            active = false;
            // Leaving clears the link, whichever teacher it pointed to.
            atma.inTeacherArea = null;
            
        }
    }
}
