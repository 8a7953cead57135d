/*
 * A single persistent manager that shows queued notifications one at a time; any later copy
 * destroys itself in Awake. Update runs a cycle of four states. While waiting, it dequeues the
 * next item and slides it in. When the slide-in completes it holds for 1 s, then slides the item
 * out, and after that waits 1 s before checking the queue again. All state checks pause until the
 * timer runs out.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class NotificationManager : MonoBehaviour
{
    private static NotificationManager instance;
    private Queue<NotificationObject> queue;

    public static NotificationManager Instance { get => instance; }

    private const float DURATION_WAITING_FOR_QUEUE = 1.0f;
    private const float DURATION_WAITING_FOR_ANIMATION_OUT = 1.0f;

    float timer;

    private State state;

    [SerializeField] private NotificationUI notficationUI;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;

            DontDestroyOnLoad(gameObject);

            // Stores the panel's rest position before any animation moves it.
            notficationUI.Init();

            Reset();
        }
        else
        {
            Destroy(gameObject);
            return;
        }
    }

    public void Reset()
    {
        queue = new Queue<NotificationObject>();
        // A notification holding on screen keeps its state, so it still slides out.
        if (state != State.WaitingAnimationOut) state = State.WaitingForQueue;
    }

    /// <summary>
    /// Items wait in order, and nothing shows until Update finds the state WaitingForQueue with the
    /// timer run out.
    /// </summary>
    public void AddNotification(string label, Sprite icon)
    {
        queue.Enqueue(new NotificationObject { label = label, icon = icon });
    }

    private enum State
    {
        WaitingForQueue,
        AnimateIn,
        WaitingAnimationOut,
        AnimateOut
    }

    /// <summary>
    /// The AnimateIn and AnimateOut states do nothing here; only the tween callbacks move the state
    /// on from them.
    /// </summary>
    public void Update()
    {
        if (timer > 0)
        {
            timer -= Time.deltaTime;
        }
        else
        {
            if (state == State.WaitingForQueue)
            {
                CheckQueue();
            }
            else if (state == State.WaitingAnimationOut)
            {
                AnimateOut();
            }
        }
    }

    private void CheckQueue()
    {
        if (queue.Count > 0)
        {
            ShowNotification(queue.Dequeue());
        }
    }

    private void ShowNotification(NotificationObject notificationObject)
    {
        notficationUI.label.text = notificationObject.label;
        notficationUI.icon.sprite = notificationObject.icon;
        notficationUI.AnimateIn(AnimationInComplete);

        state = State.AnimateIn;
    }

    private void AnimationInComplete()
    {
        state = State.WaitingAnimationOut;
        timer = DURATION_WAITING_FOR_ANIMATION_OUT;
    }

    private void AnimateOut()
    {
        state = State.AnimateOut;
        notficationUI.AnimateOut(() =>
        {
            AnimateOutComplete();
        });
    }

    private void AnimateOutComplete()
    {
        state = State.WaitingForQueue;
        timer = DURATION_WAITING_FOR_QUEUE;
    }
}

public class NotificationObject
{
    public string label;
    public Sprite icon;
}
