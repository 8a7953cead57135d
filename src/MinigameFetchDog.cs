/*
 * Runs a throw-and-fetch minigame in repeating rounds. Each round plays a pickup animation, then
 * sweeps an aim arrow until the first interact press freezes it. A second press, during the power
 * phase, launches the stick; in that phase a timed segment counter cycles and shows an exclamation
 * on the target segment. ThrowCoroutine flies the stick along a ballistic path from the frozen
 * angle and the segment reached. The dog then walks to the stick, to the thrower and back home
 * before the next round starts. The state field gates which press Update accepts.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using com.alvaren.asftu;
using Fungus;

public class MinigameFetchDog : MonoBehaviour
{
    /// <summary>
    /// The target segment lasts segmentNormalDuration and every other segment lasts
    /// segmentCriticalDuration; RefreshAtmaAnimation picks between them whenever the segment
    /// changes.
    /// </summary>
    private float segmentNormalDuration = 0.6f;
    private float segmentCriticalDuration = 0.25f;
    private float segmentDuration = 0.5f;
    
    //timer
    private int indexSegment = 0;
    private int numOfSuccess = 0;
    private float timerPreparing = 0f;

    public string[] animationPreparingThrowArr;
    public Animator atmaAnimator;
    public Animator dogAnimator;
    public Animator stickAnimator;
    public GameObject exclamationIcon;
    public Transform arrowDirection;
    public AnimationCurve arrowDirectionAnimationCurve;
    public Flowchart flowchart;
    
    
    private Vector3 dogInitialPos;

    enum State
    {
        Preparing,
        WaitingForInputDirection,
        WaitingForInputPower,
        Throw,
        Fail
    }
    private State state;

    public void Start()
    {
        StartMinigame();
    }

    public void StartMinigame(){
        
        this.enabled = true;
        
        // The round coroutine sets WaitingForInputDirection after one second, so the Preparing
        // state assigned below covers only that wait.
        PrepareNewRound();

        exclamationIcon.gameObject.SetActive(false);
        // This looping shake keeps running, and the icon is only shown or hidden afterwards.
        exclamationIcon.transform.DOShakePosition(0.2f, 0.05f, 30).SetLoops(-1).SetEase(Ease.Linear);
        
        PlayerController.instance.gameObject.SetActive(false);
        dogInitialPos = dogAnimator.transform.position;
        state = State.Preparing;
    }

    void Update()
    {
        if(state == State.WaitingForInputDirection)
        {
            if(InputManager.instance.spacejoy.InteractMove.WasPressed)
            {
                // Stopping the sweep leaves the arrow at its current angle, which ThrowCoroutine
                // reads as the throw direction.
                arrowDirection.DOKill();
                state = State.WaitingForInputPower;
                
                RefreshAtmaAnimation();
            }
        }
        else if(state == State.WaitingForInputPower)
        {
            if(InputManager.instance.spacejoy.InteractMove.WasPressed)
            {
                Success();
            }
            else{

                // Leftover time carries into the next segment instead of being dropped.
                timerPreparing += Time.deltaTime;
                if(timerPreparing >= segmentDuration)
                {
                    timerPreparing -= segmentDuration;
                    indexSegment++;

                    // With numOfSuccess at 0 the target is 2, so the segments run 0, 1, 2 and then
                    // back to 0.
                    if(indexSegment > GetTargetIndexSegment())
                    {
                        indexSegment = 0;
                    }

                    RefreshAtmaAnimation();
                }
            }
        }
    }

    int GetTargetIndexSegment()
    {
        // Returns the segment treated as the best moment, which is also the highest index reached
        // before the counter wraps.
        return 2 + numOfSuccess;
    }

    void Fail()
    {
        exclamationIcon.gameObject.SetActive(false);
    }

    void Success()
    {
        state = State.Throw;

        exclamationIcon.gameObject.SetActive(false);
        StartCoroutine(ThrowCoroutine());
    }

    void PrepareNewRound()
    {
        timerPreparing = 0f;
        indexSegment = 0;
        StartCoroutine(PrepareNewRoundCoroutine());
    }

    IEnumerator PrepareNewRoundCoroutine()
    {
        atmaAnimator.Play("groundtake");
        yield return new WaitForSeconds(1.0f);

        state = State.WaitingForInputDirection;
        arrowDirection.gameObject.SetActive(true);
        // The arrow sweeps from -15 to 80 degrees and back, two seconds each way, eased by the
        // inspector curve.
        arrowDirection.transform.eulerAngles = new Vector3(0f, 0f, -15f);
        arrowDirection.DOKill();
        arrowDirection.DORotate(new Vector3(0f, 0f, 80f), 2f).SetEase(arrowDirectionAnimationCurve).SetLoops(-1, LoopType.Yoyo);
    }

    void RefreshAtmaAnimation()
    {
        // Indices past the array keep the previous animation instead of indexing out of range.
        if(indexSegment < animationPreparingThrowArr.Length){
            atmaAnimator.Play(animationPreparingThrowArr[indexSegment]);
        }

        // With the target at 2, segments 0 and 1 last 0.25 s each, and segment 2 shows the
        // exclamation and lasts 0.6 s.
        if(indexSegment == GetTargetIndexSegment())
        {
            exclamationIcon.gameObject.SetActive(true);
            segmentDuration = segmentNormalDuration;
        }
        else
        {
            exclamationIcon.gameObject.SetActive(false);
            segmentDuration = segmentCriticalDuration;
        }
    }

    IEnumerator ThrowCoroutine()
    {
        atmaAnimator.Play("Throw");
        yield return new WaitForSeconds(0.1f);

        // The stick starts at the arrow's world position but then moves in local coordinates.
        stickAnimator.transform.position = arrowDirection.transform.position;
        stickAnimator.gameObject.SetActive(true);
        stickAnimator.Play("StickRotation");

        // Later segments throw harder: segment 0 gives 1.3 and segment 2 gives 3.9, which at 45
        // degrees is about 2.76 on each axis.
        float speed = (indexSegment+1) * 1.3f;
        // eulerAngles reports -15 as 345, which has the same sine and cosine, so the conversion
        // still holds.
        float angle = arrowDirection.transform.eulerAngles.z * Mathf.PI / 180f;
        float speedY = speed * Mathf.Sin(angle);
        float speedX = speed * Mathf.Cos(angle);
        float gravity = 2f;

        Vector3 posStick = stickAnimator.transform.localPosition;
        // The flight ends once local y falls to the landing height of -0.92, and gravity of 2 per
        // second bends the path.
        while(posStick.y > -0.92)
        {
            float time = Time.deltaTime;
            posStick.x += speedX * time;
            posStick.y += speedY * time;
            stickAnimator.transform.localPosition = posStick;

            speedY -= gravity * time;

            yield return new WaitForEndOfFrame();
        }

        stickAnimator.Play("StickDefault");
        yield return new WaitForSeconds(0.2f);

        dogAnimator.Play("walk");
        // The dog fetches in three legs: to the stick's x, to the thrower's x, then home to its
        // starting x. Each leg waits for MoveDogCoroutine to finish.
        yield return StartCoroutine(MoveDogCoroutine(stickAnimator.transform.position.x));
        dogAnimator.Play("idle");
        yield return new WaitForSeconds(0.1f);
        stickAnimator.gameObject.SetActive(false);

        dogAnimator.Play("walk");
        yield return StartCoroutine(MoveDogCoroutine(atmaAnimator.transform.position.x));
        dogAnimator.Play("idle");
        yield return new WaitForSeconds(0.1f);

        dogAnimator.Play("walk");
        yield return StartCoroutine(MoveDogCoroutine(dogInitialPos.x));
        dogAnimator.Play("idle");
        // At home the dog faces left, whatever direction the last leg took.
        dogAnimator.GetComponent<SpriteRenderer>().flipX = true;

        PrepareNewRound();
    }

    IEnumerator MoveDogCoroutine(float targetX)
    {
        // Moves along x only, at 2 units per second, and snaps to targetX after the last step
        // overshoots. If the dog is already there, it just faces right.
        float speedDog = 2f;

        Vector3 posDog = dogAnimator.transform.position;
        if(posDog.x > targetX)
        {
            dogAnimator.GetComponent<SpriteRenderer>().flipX = true;
            while(posDog.x > targetX)
            {
                posDog.x -= speedDog * Time.deltaTime;
                dogAnimator.transform.position = posDog;
                yield return new WaitForEndOfFrame();
            }
            posDog.x = targetX;
            dogAnimator.transform.position = posDog;
        }
        else
        {
            dogAnimator.GetComponent<SpriteRenderer>().flipX = false;
            while(posDog.x < targetX)
            {
                posDog.x += speedDog * Time.deltaTime;
                dogAnimator.transform.position = posDog;
                yield return new WaitForEndOfFrame();
            }
            posDog.x = targetX;
            dogAnimator.transform.position = posDog;
        }
    }
}
