/*
 * Base for scripted scenes driven by holding the space button. Pressing plays OnPressAnimation and
 * fades every captured UI Text in; releasing plays OnReleaseAnimation, calls the pauseDialog hook
 * and fades the texts out. Dialog is started by broadcasting Fungus messages, and two sprite
 * faders tween to black or to clear over customFadeTime. Subclasses override the virtual hooks and
 * call control from their own Update.
 */
using UnityEngine.UI;
using UnityEngine;
using DG.Tweening;
using Fungus;

[RequireComponent(typeof(Animator))]
public class EventMainCharControl : MonoBehaviour
{
    [HideInInspector]
    public Animator anim;
    public string OnPressAnimation;
    public string OnReleaseAnimation;

    [HideInInspector]
    public Text[] sayDialog;
    [HideInInspector]
    public int dialogNo;

    [HideInInspector]
    public bool isControllable;
    [HideInInspector]
    public bool isTalking;
    [HideInInspector]
    public bool isPeeping;

    public SpriteRenderer backFader;
    public SpriteRenderer fronFader;

    public float customFadeTime = 2;
    public float customDialogFadeTime = 1;

    public string nextScene;
    public virtual void Awake()
    {
        anim = GetComponent<Animator>();
        // A zero set in the inspector counts as unset and falls back to the defaults.
        if (customFadeTime == 0) customFadeTime = 2.0f;
        if (customDialogFadeTime == 0) customDialogFadeTime = 1.0f;
        // Captures the Text components found at Awake; texts created later are not faded.
        sayDialog = FindObjectsOfType<Text>();
    }
    public virtual void onPressAnim()
    {
        anim.Play(OnPressAnimation);
    }
    public virtual void onReleaseAnim()
    {
        anim.Play(OnReleaseAnimation);
    }
    public virtual void pauseDialog()
    {

    }

    public virtual void resumeDialog()
    {

    }

    public virtual void toggleControl()
    {
        if (isControllable) isControllable = false;
        else isControllable = true;
    }

    public void disableControl()
    {
        isControllable = false;
    }

    public void enableControl()
    {
        isControllable = true;
    }

    /// <summary>
    /// Checks no flag itself; callers test isControllable before calling it each frame.
    /// </summary>
    public virtual void control()
    {     
         
        if (Input.GetButtonDown(Control.space))
        {
            onPressAnim();
            showDialog();
        }
        else if (Input.GetButtonUp(Control.space))
        {
            onReleaseAnim();
            pauseDialog();
            hideDialog();
        }        
    }

    public virtual void callDialog(string dialog)
    {
        // Every Fungus flowchart gets the message, and any block listening for that name starts.
        Flowchart.BroadcastFungusMessage(dialog);
    }

    public virtual void dialogIncrement()
    {
        dialogNo++;
    }
    public virtual void hideDialog()
    {
        // Forces the colour to white, so any other text tint is lost along with the alpha.
        foreach (var dialog in sayDialog)
            dialog.DOColor(new Color(1, 1, 1, 0), customDialogFadeTime);
    }

    public virtual void showDialog()
    {
        foreach (var dialog in sayDialog)
            dialog.DOColor(new Color(1, 1, 1, 1), customDialogFadeTime);
    }

    public virtual void playDefaultSFX()
    {
        GetComponent<AudioSource>().Play();
    }
    public virtual void backFadeOut()
    {
        backFader.DOColor(new Color(0, 0, 0, 1), customFadeTime);
    }
    public virtual void backFadeIn()
    {
        backFader.DOColor(new Color(0, 0, 0, 0), customFadeTime);
    }
    public virtual void frontFadeOut()
    {
        fronFader.DOColor(new Color(0, 0, 0, 1), customFadeTime);
    }
    public virtual void frontFadeIn()
    {
        fronFader.DOColor(new Color(0, 0, 0, 0), customFadeTime);
    }
    public virtual void endScene()
    {
        // Loads the scene by the name set in nextScene.
        Application.LoadLevel(nextScene);
    }
}
