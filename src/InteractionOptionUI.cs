/*
 * One slot of the interaction carousel. It remembers its resting local position and tweens back to
 * it, starting from a fixed offset or from a neighbour slot's position. Every tween lasts 0.2
 * seconds and uses SetUpdate(true), so it plays on unscaled time while the menu holds
 * Time.timeScale at 0.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class InteractionOptionUI : MonoBehaviour {
    public Sprite offSprite;
    public Sprite onSprite;

    public SpriteRenderer iconObject;

    /// <summary>
    /// Captured by Init and read by neighbouring slots as the start point for their scroll tweens.
    /// </summary>
    public Vector3 startingPosition;
    public Vector3 openDeltaPosition;
    public Vector3 moveNextDeltaPosition;
    public Vector3 movePrevDeltaPosition;

    public void Init() {
        startingPosition = transform.localPosition;
    }

    public void AnimateOpen() {
        transform.localPosition = startingPosition + openDeltaPosition;
        // OutBack eases past the resting position before settling.
        transform.DOLocalMove(startingPosition, 0.2f).SetEase(Ease.OutBack).SetUpdate(true);
    }

    public void AnimateMovePrev(Vector3 fromPos) {
        transform.localPosition = fromPos;
        transform.DOLocalMove(startingPosition, 0.2f).SetEase(Ease.OutQuad).SetUpdate(true);
    }

    /// <summary>
    /// Used by the slot with no neighbour on that side, which enters from its own offset instead.
    /// </summary>
    public void AnimateMovePrev()
    {
        transform.localPosition = startingPosition + movePrevDeltaPosition;
        transform.DOLocalMove(startingPosition, 0.2f).SetEase(Ease.OutQuad).SetUpdate(true);
    }

    public void AnimateMoveNext(Vector3 fromPos){
        transform.localPosition = fromPos;
        transform.DOLocalMove(startingPosition, 0.2f).SetEase(Ease.OutQuad).SetUpdate(true);
    }

    public void AnimateMoveNext()
    {
        transform.localPosition = startingPosition + moveNextDeltaPosition;
        transform.DOLocalMove(startingPosition, 0.2f).SetEase(Ease.OutQuad).SetUpdate(true);
    }

    public void SetIcon(Sprite sprite) {
        iconObject.sprite = sprite;
    }
}
