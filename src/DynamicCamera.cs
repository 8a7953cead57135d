/*
 * Keeps one persistent camera across scenes and moves it each frame, either easing after the
 * player or following scripted moves. When followPlayer is set, Update eases the camera toward the
 * player's x. After that, ConstraintPosition clamps x into [minX, maxX] and pins z at -10.
 * Scripted moves first store a target with setCamPos and then step or tween toward it. Two eye
 * transforms give a closing and opening transition by tweening their local y, and Reset snaps
 * faders and eyes back to their resting state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.U2D;
using DG.Tweening;
using Fungus;
using com.alvaren.asftu;
public class DynamicCamera : MonoBehaviour
{
    float dampTime = 0.25f;
    float dampAfter = 0.35f;
    private Vector3 velocity = Vector3.zero;
    /// <summary>
    /// Open position for the eyes: index 0 goes up to +outerlimit and index 1 goes down to
    /// -outerlimit, so both open methods need at least two entries.
    /// </summary>
    float outerlimit = 4.2f;   // Max amount of space width

    float transitionTime = 0.5f;

    public static DynamicCamera instance;

    public SpriteRenderer dialogueFader;
    public SpriteRenderer unboundFader;
    public Transform transitionContainer;
    [SerializeField] Transform[] transitionEye;
    [SerializeField] Transform player;

    Vector3 camPos;

    public bool rightOnly;
    public bool leftOnly;

    public bool followPlayer;
    public bool lockVertical;

    float lockedZ;

    [HideInInspector] public float minX;
    [HideInInspector] public float maxX;

    #region ANTI SHAKE CAMERA FIELD
    protected float offsetX = 0f;
    protected float offsetSpeed = 1f;
    protected float targetOffsetX = 0f;
    protected const float OFFSET_X_MAX = 1.0f;
    protected Vector3 previousPlayerPos;
    protected float timerToCenterPlayer;
    protected const float TIMER_TO_CENTER_PLAYER_MAX = 1.5f;
    #endregion

    [HideInInspector] public PixelPerfectCamera pixelPerfectCamera;

    private void Awake()
    {
        // The first camera becomes the singleton and survives scene loads.
        if(instance == null)
        {
            instance = this;

            // A zero-duration tween puts each eye's local z at 0.5 without any visible animation.
            foreach (var eye in transitionEye)
                eye.DOLocalMoveZ(0.5f, 0);

            DontDestroyOnLoad(gameObject);
            pixelPerfectCamera = GetComponent<PixelPerfectCamera>();
        }
        else
        {
            // A camera placed in a newly loaded scene hands its position to the persisting
            // instance, then removes itself.
            instance.transform.position = transform.position;
            Destroy(gameObject);
        }
    }

    Vector3 cameraVelocity;
    // Use this for initialization
    void Start()
    {
        // Needs PlayerController.instance to be assigned before this Start runs.
        player = PlayerController.instance.transform;
        lockedZ = transform.position.z;
        followPlayer = true;
        transform.position = new Vector3(player.transform.position.x, transform.position.y, lockedZ);
    }

    // Update is called once per frame
    void Update()
    {
        if (followPlayer)
        {
            UpdateFollowTarget();
        }
        ConstraintPosition();
    }

    /// <summary>
    /// Runs every frame after following. minX and maxX both default to 0, so unless some other code
    /// sets them the camera stays at x = 0. Example: with minX -5 and maxX 20, an x of 23 becomes
    /// 20.
    /// </summary>
    public void ConstraintPosition()
    {
        transform.position = new Vector3(Mathf.Clamp(transform.position.x, minX, maxX)
            , transform.position.y, -10f);
    }

    void FixedUpdate()
    {
    }

    public void UpdateFollowTarget()
    {
        Vector3 followPos = player.transform.position;

        // Measured from Camera.main rather than this transform, so it assumes this object is the
        // main camera. Converting to Vector2 drops z.
        Vector2 distanceFromTarget = Camera.main.transform.position - followPos;

        // Dead zone. Example: camera at x 5 and player at x 4 gives a distance of 1, which is more
        // than 0.3, so offsetX is +0.3 and the target is 4.3. Once the gap shrinks to 0.3 the
        // camera stops, and the player stays just off-centre on the side it came from.
        if (Mathf.Abs(distanceFromTarget.x) > 0.3f)
        {
            if (distanceFromTarget.x > 0)
            {
                offsetX = 0.3f;
            }
            else
            {
                offsetX = -0.3f;
            }

            Vector3 targetPos = new Vector3(followPos.x + offsetX, transform.position.y, -10f);

            // Smooth time is 0.2 s and speed is capped at 10 units per second. cameraVelocity
            // carries over between frames.
            transform.position = Vector3.SmoothDamp(transform.position, targetPos, ref cameraVelocity, 0.2f, 10f, Time.deltaTime);
        }
        else
        {
            // Clearing the velocity means the next catch-up starts from rest instead of keeping
            // old momentum.
            cameraVelocity = Vector3.zero;
        }
    }

    void dynamicMoveCam()
    {
        Vector3 playerPoint = GetComponent<Camera>().WorldToViewportPoint(player.position);
        Vector3 delta = player.position - GetComponent<Camera>().ViewportToWorldPoint(new Vector3(0.5f, 0.5f, playerPoint.z));
        Vector3 destination = transform.position + delta;
        destination.y = 0;
        destination.z = lockedZ;
        if (Input.GetAxisRaw ("Horizontal") != 0)
            transform.position = Vector3.SmoothDamp(transform.position, destination, ref velocity, dampTime);
        else
            transform.position = Vector3.SmoothDamp(transform.position, destination, ref velocity, dampAfter);
    }
    Vector2 round(Vector2 pos)
    {
        pos.x = RoundToNearestPixel(pos.x);
        pos.y = RoundToNearestPixel(pos.y);
        return pos;
    }

    private float RoundToNearestPixel(float unityUnits)
    {
        float valueInPixels = (Screen.height / (Camera.main.orthographicSize * 2)) * unityUnits;
        valueInPixels = Mathf.Round(valueInPixels);
        return valueInPixels / (Screen.height / Camera.main.orthographicSize);
    }

    /// <summary>
    /// The stored z is kept; moveCam replaces it with lockedZ before using it.
    /// </summary>
    public void setCamPos(Vector2 newPos)
    {
        camPos = new Vector3(newPos.x, newPos.y, camPos.z);
    }

    public void toggleSetPos()
    {
        if (followPlayer) followPlayer = false;
        else followPlayer = true;
    }

    /// <summary>
    /// Each call takes one SmoothDamp step, so it must be called every frame to arrive. While
    /// followPlayer is true, UpdateFollowTarget also writes the position, which is why callers
    /// switch following off with toggleSetPos first.
    /// </summary>
    public void moveCam()
    {
        camPos.z = lockedZ;
        transform.position = Vector3.SmoothDamp(transform.position, camPos, ref velocity, dampTime);
    }

    /// <summary>
    /// A DOTween move toward the x stored by setCamPos; here too, following should be off or Update
    /// will fight the tween.
    /// </summary>
    public void smoothMoveCamX(float time)
    {
        transform.DOMoveX(camPos.x, time).SetEase(Ease.Linear);
    }

    public void smoothMoveCamX(float time, Ease easing)
    {
        transform.DOMoveX(camPos.x, time).SetEase(easing);
    }

    public void smoothMoveCam(float time)
    {       
        transform.DOMove(camPos, time).SetEase(Ease.Linear);
    }

    public void smoothMoveCam(float time, Ease easing)
    {
        transform.DOMove(camPos, time).SetEase(easing);
    }

    /// <summary>
    /// The eye tweens always take transitionTime (0.5 s); time only sets how long the coroutine
    /// waits, for example to cover a scene load.
    /// </summary>
    public IEnumerator CloseEyeTransition(float time)
    {
        foreach (var eye in transitionEye)
            eye.DOLocalMoveY(0, transitionTime);

        yield return new WaitForSeconds(time);
    }

    public IEnumerator OpenEyeTransition(float time)
    {
        transitionEye[0].DOLocalMoveY(outerlimit, transitionTime);
        transitionEye[1].DOLocalMoveY(-outerlimit, transitionTime);

        yield return new WaitForSeconds(time);
    }

    public void CloseEyeTransition()
    {
        foreach (var eye in transitionEye)
            eye.DOLocalMoveY(0, transitionTime);
    }

    public void OpenEyeTransition()
    {
        transitionEye[0].DOLocalMoveY(outerlimit, transitionTime);
        transitionEye[1].DOLocalMoveY(-outerlimit, transitionTime);
    }

    /// <summary>
    /// Snaps x to the player while keeping y and z, clamps to the bounds, then moves the parallax
    /// layers right away so they match the jump.
    /// </summary>
    public void CenterCameraToPlayerImmediately()
    {
        Vector3 posComp = player.position;

        timerToCenterPlayer = 0;
        previousPlayerPos = posComp;

        posComp.y = transform.position.y;
        posComp.z = transform.position.z;
        transform.position = posComp;

        ConstraintPosition();

        Parallax.MoveAllParallaxImmediately();
    }

    /// <summary>
    /// DOKill comes first so running fades or eye tweens cannot overwrite the zero-duration snaps
    /// that follow.
    /// </summary>
    public void Reset()
    {
        dialogueFader.DOKill();
        dialogueFader.DOFade(0, 0);
        unboundFader.DOKill();
        unboundFader.DOFade(0, 0);

        transitionEye[0].DOKill();
        transitionEye[1].DOKill();
        transitionEye[0].DOLocalMoveY(outerlimit, 0);
        transitionEye[1].DOLocalMoveY(-outerlimit, 0);
    }
}
