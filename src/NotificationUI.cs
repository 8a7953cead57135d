/*
 * Slides the notification panel 100 units left of its stored rest position over 0.5 s to show it,
 * and back over 0.5 s to hide it, then deactivates it. Init must run first to record the rest
 * position. The hide callback is kept in a field and cleared after one call.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using DG;
using System;

public class NotificationUI : MonoBehaviour
{
    public Image icon;
    public TextMeshProUGUI label;
    public RectTransform rectTransform;

    Vector2 initialPos;

    Action onCompleteAction;

    public void Init()
    {
        initialPos = rectTransform.anchoredPosition;
    }

    public void AnimateIn(Action onComplete)
    {
        gameObject.SetActive(true);
        
        rectTransform.anchoredPosition = initialPos;

        rectTransform.DOAnchorPosX(initialPos.x - 100.0f, 0.5f).OnComplete(()=> onComplete());
    }

    public void AnimateOut(Action onComplete)
    {
        onCompleteAction = onComplete;

        rectTransform.DOAnchorPosX(initialPos.x, 0.5f).OnComplete(()=> AnimateOutComplete());
    }

    private void AnimateOutComplete()
    {
        if (onCompleteAction != null)
        {
            onCompleteAction();
            onCompleteAction = null;
        }

        gameObject.SetActive(false);
    }
}
