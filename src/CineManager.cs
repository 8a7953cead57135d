/*
 * Keeps one camera helper alive across scenes: Awake keeps the first instance and destroys any
 * later copy. Init caches the Cinemachine brain and, when a virtual camera is assigned, its
 * framing transposer and confiner, which the camera, confiner and snap methods then use. Start
 * makes the virtual camera follow the player. The eye transition moves the transitionEye
 * transforms to y 0 to close them, or to plus and minus outerlimit to open them. Its coroutine
 * forms also wait a given time after starting the tweens.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using Cinemachine;
using com.alvaren.asftu;

public class CineManager : MonoBehaviour
{
    public SpriteRenderer dialogueFader;
    public SpriteRenderer unboundFader;
    [SerializeField] CinemachineVirtualCamera vcam;
    CinemachineFramingTransposer vcamTransposer;
    CinemachineConfiner confiner;
    CinemachineBrain cmBrain;

    /// <summary>
    /// The open positions put the first eye at y 4.2 and the second at -4.2.
    /// </summary>
    float outerlimit = 4.2f;
    float transitionTime = 0.5f;

    static public CineManager instance;
    [SerializeField] Transform[] transitionEye;

    private void Awake()
    {
        // if 1st time, assign the instance to itself, DONT destroy this object, and do init
        if (instance == null) { instance = this; Init(); DontDestroyOnLoad(this.gameObject); }
        //if instance is assigned with something (another instance), then destroy the new object, since we only need 1 instance
        else if (instance != this) { Destroy(this.gameObject); return; }
    }

    void Init()
    {
        cmBrain = GetComponent<CinemachineBrain>();
        // Without a vcam, the transposer and confiner stay null.
        if (vcam)
        {
            vcamTransposer = vcam.GetCinemachineComponent<CinemachineFramingTransposer>();
            confiner = vcam.GetComponent<CinemachineConfiner>();
        }
    }

    void Start()
    {
        if (vcam){
            vcam.m_Follow = com.alvaren.asftu.PlayerController.instance.transform;
            SetFollowPlayer(true);
        }
        else{
            Debug.LogWarning("VCam object not found, please drag n drop the vcam to the " + transform.name + " inspector");
        }
    }

    void Update()
    {
    }

    public void SetFollowPlayer(bool yes)
    {
        // Turning the brain off stops the camera from following the virtual camera.
        cmBrain.enabled = yes;
    }

    public void SetConfiner(Collider2D col)
    {
        confiner.m_BoundingShape2D = col;
        // Invalidating the path cache makes the confiner recompute its bounds from the new shape.
        confiner.InvalidatePathCache();
    }

    public IEnumerator CloseEyeTransition(float time)
    {
        // Both eyes move to world y 0 over 0.5 s, meeting to close the view.
        foreach (var trans in transitionEye)
            trans.DOMoveY(0f, transitionTime);

        // The wait is separate from the tween length: with time 1 the tween ends after 0.5 s but
        // the coroutine waits a full second of scaled time.
        yield return new WaitForSeconds(time);
    }

    public IEnumerator OpenEyeTransition(float time)
    {
        // Only indices 0 and 1 are used: one eye moves up, the other down.
        transitionEye[0].DOMoveY(outerlimit, transitionTime);
        transitionEye[1].DOMoveY(-outerlimit, transitionTime);

        yield return new WaitForSeconds(time);
    }

    /// <summary>
    /// The same close tweens start here without any wait.
    /// </summary>
    public void CloseEyeTransition()
    {
        foreach (var trans in transitionEye)
            trans.DOMoveY(0f, transitionTime);

    }

    public void OpenEyeTransition()
    {
        transitionEye[0].DOMoveY(outerlimit, transitionTime);
        transitionEye[1].DOMoveY(-outerlimit, transitionTime);

    }

    public static void CenterCameraImmediately()
    {
        if(instance != null)
        {
            // Placing the camera and the vcam at the follow target skips any damped catch-up. The
            // call does nothing if no instance exists.
            instance.transform.position = instance.vcamTransposer.FollowTargetPosition;
            instance.vcam.transform.position = instance.transform.position;
        }
    }
}
