using UnityEngine;
using DG.Tweening;

public partial class BookMenuUI
{
    /// <summary>
    /// The mirror of Close and CloseComplete: input stays blocked until AnimationOpenDone clears
    /// the transition.
    /// </summary>
    public void Open()
    {
        isOpen = true;
        blur.gameObject.SetActive(true);
        mainContainer.gameObject.SetActive(true);
        menuSelectionContainer.gameObject.SetActive(false);
        closeBtn.gameObject.SetActive(false);
        buttonLegendSelectionContainer.alpha = 0;
        animator.Play("BookMenu_Open");

        DOTween.To(() => blurValue, x => blurValue = x, targetBlurSize, 0.4f).OnUpdate(UpdateBlur).SetUpdate(true);
        // Stops game time while the book is open.
        Time.timeScale = 0;
        AsftuStatic.SetPlayerControl(false);
        SetTransition(true);
    }
}
