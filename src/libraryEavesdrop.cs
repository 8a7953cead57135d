/*
 * Library version of the eavesdropping scene. It uses the same flow as the food-stall scene with
 * its own characters, animations and a "readIng" countdown. One second after Awake control opens,
 * and the first press broadcasts dialogKey plus the incremented dialogNo. Once talking is off, a
 * 3-second timer runs down while space is not held, then switches talking back on and lets the
 * next press fetch the following line.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Fungus;

[RequireComponent(typeof(AudioSource))]
public class libraryEavesdrop : EventMainCharControl
{
    [SerializeField]
    private string dialogKey;
    AudioSource audio;
    [SerializeField]
    AudioClip clip;
    
    [SerializeField]
    private Animator guruAnim;
    [SerializeField]
    private Animator marinAnim;

    bool ispeeping;
    /// <summary>
    /// Declared separately from the inherited isTalking; this class's methods use this one.
    /// </summary>
    bool isTalking;
    bool firstDialog;
    float timerRead;

    public override void Awake()
    {
        base.Awake();
        timerRead = 3;
        // The teacher's talking pose starts at once, before control opens one second later.
        guruAnim.Play("talk");
        StartCoroutine(initialize());
    }

    IEnumerator initialize()
    {
        audio = GetComponent<AudioSource>();
        isTalking = true;
        ispeeping = false;
        yield return new WaitForSeconds(1f);
        enableControl();
    }

    void nextdialog()
    {
        print("panggil dialog");
        dialogIncrement();
        callDialog(dialogKey + dialogNo.ToString());
        timerRead = 3;
    }

    public void toggleTalking()
    {
        if (isTalking)
        {
            isTalking = false;
            // Restarts the 3-second countdown each time talking stops.
            timerRead = 3;
        }
         else
         {
            isTalking = true;
            guruAnim.Play("toTalk");
            marinAnim.Play("toListen");
         }
    }

    /// <summary>
    /// These hide the base versions, so calls made through an EventMainCharControl reference run
    /// the base methods.
    /// </summary>
    public void disableControl()
    {
        isControllable = false;
    }

    public void enableControl()
    {
        isControllable = true;
    }

    private void Update()
    {
        if (isControllable)
        {
            if (!firstDialog && Input.GetButtonDown(Control.space))
            {
                nextdialog();
                onPressAnim();
                showDialog();
                firstDialog = true;
            }
            else if (!isTalking && Input.GetButtonUp(Control.space))
                anim.Play("listenGasp");
            else control();
            if (Input.GetButtonDown(Control.space))
                ispeeping = true;
            else if (Input.GetButtonUp(Control.space))
                ispeeping = false;
        }

        if (!isTalking)
        {
            // Once below zero, the next press can broadcast a new line. Holding space stops the
            // countdown.
            if (timerRead < 0)
            {
                firstDialog = false;
                toggleTalking();
            }
            else if (!ispeeping)
                timerRead -= Time.deltaTime;
            else if (Input.GetButtonUp(Control.space))
                timerRead = 3;
        }
    }

    public void standUp()
    {
        audio.clip = clip;
        audio.Play();
    }

    public void checkPressedAnim()
    {
        if (Input.GetButton(Control.space))
            onPressAnim();
    }

    public void lastAnimation()
    {
        // Plays "toListen" unless the animator is already in "listenIdle", which avoids restarting
        // the pose.
        if (!anim.GetCurrentAnimatorStateInfo(0).IsName("listenIdle"))
            anim.Play("toListen");
        resumeDialog();
    }
}
