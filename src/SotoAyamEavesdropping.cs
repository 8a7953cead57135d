/*
 * Runs the eavesdropping scene on top of EventMainCharControl. Control opens one second after
 * Awake. The first space press broadcasts the next numbered dialog message and shows the text;
 * later presses go through the base control. Once talking is switched off, a 3-second countdown
 * runs while space is not held. When it ends, talking resumes and the next press fetches the next
 * line.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Fungus;

public class SotoAyamEavesdropping : EventMainCharControl
{
    [SerializeField]
    private string dialogKey;
    AudioSource audio;
    [SerializeField]
    AudioClip clip;

    [SerializeField]
    private Animator luluAnim;
    [SerializeField]
    private Animator friend1Anim;
    [SerializeField]
    private Animator friend2Anim;

    bool startDialog;
    float timer;

    public override void Awake()
    {
        base.Awake();
        timer = 3;
        audio = GetComponent<AudioSource>();
        isTalking = true;
        // enableControl fires one second later, so space presses before that are ignored.
        StartCoroutine(init());
    }

    IEnumerator init()
    {
        luluAnim.Play("idle");
        friend1Anim.Play("watch");
        friend2Anim.Play("talk");
        isTalking = true;
        isPeeping = false;
        yield return new WaitForSeconds(1f);
        enableControl();
    }


    void nextdialog()
    {
        print("panggil dialog " + dialogKey + dialogNo.ToString());
        dialogIncrement();
        // dialogNo is incremented before use, so with a dialogKey of "eat" and dialogNo at 0 the
        // message broadcast is "eat1".
        callDialog(dialogKey + dialogNo.ToString());
        timer = 3;
    }

    /// <summary>
    /// Turning talking off restarts the countdown. Turning it on plays the talking and watching
    /// poses.
    /// </summary>
    public void toggleTalking()
    {
        if (isTalking)
        {
            isTalking = false;
            timer = 3;
        }
        else
        {
            isTalking = true;
            luluAnim.Play("talk");
            friend1Anim.Play("watch");
            friend2Anim.Play("watch");
        }
    }

    private void Update()
    {
        if (isControllable)
        {
            if (!startDialog && Input.GetButtonDown(Control.space))
            {
                nextdialog();
                onPressAnim();
                showDialog();
                startDialog = true;
            }
            else if (!isTalking && Input.GetButtonUp(Control.space))
                anim.Play("stirAuto");
            else control();
            // Holding space counts as peeping, which freezes the countdown.
            if (Input.GetButtonDown(Control.space))
                isPeeping = true;
            else if (Input.GetButtonUp(Control.space))
                isPeeping = false;
        }

        if (!isTalking)
        {
            // Clearing startDialog lets the next press broadcast the following line.
            if (timer < 0)
            {
                startDialog = false;
                toggleTalking();
            }
            else if (!isPeeping)
                timer -= Time.deltaTime;
            else if (Input.GetButtonUp(Control.space))
                timer = 3;
        }
    }
    public void standUp()
    {
        audio.clip = clip;
        audio.Play();
    }

    /// <summary>
    /// Replays the press animation if space is still held, so a hold survives whatever animation
    /// ran before.
    /// </summary>
    public void checkPressedAnim()
    {
        if (Input.GetButton(Control.space))
            onPressAnim();
    }

    public void lastAnimation()
    {
        if (!anim.GetCurrentAnimatorStateInfo(0).IsName("listenIdle")) anim.Play("toListen");
        resumeDialog();
    }

    public void resumeShowDialog()
    {
        resumeDialog();
        showDialog();
    }
}
