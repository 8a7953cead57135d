/*
 * Base class for one section of the book menu. Open stores the owning BookMenuUI, runs one-time
 * setup, activates the object and hides the bottom legends. It then lets the subclass fill in its
 * content and fades the CanvasGroup in from 0. Close runs the subclass hook, then deactivates the
 * object.
 */
using DG.Tweening;
using UnityEngine;

[RequireComponent(typeof(CanvasGroup))]
public class BookMenuSection : MonoBehaviour
{
    protected BookMenuUI bookMenu;

    private bool hasInitialized = false;

    public CanvasGroup canvasGroup;

    public Sprite sectionIcon;

    /// <summary>
    /// InitOverride runs at most once per instance, on the first Open.
    /// </summary>
    void Init()
    {
        if (!hasInitialized)
        {
            hasInitialized = true;

            canvasGroup = GetComponent<CanvasGroup>();

            InitOverride();
        }
    }

    protected virtual void InitOverride() { }

    public void Open(BookMenuUI bookMenu)
    {
        this.bookMenu = bookMenu;
        Init();

        gameObject.SetActive(true);
        bookMenu.HideBottomButtonLegends();

        OpenOverride();

        canvasGroup.alpha = 0;
        // Kills any running fade first, so reopening quickly does not stack tweens.
        canvasGroup.DOKill();
        // SetUpdate(true) runs the fade on unscaled time, so it still plays when the time scale is
        // zero.
        canvasGroup.DOFade(1f, 0.25f).SetUpdate(true);
    }

    protected virtual void OpenOverride() { }

    public void Close()
    {
        CloseOverride();
        gameObject.SetActive(false);
    }

    protected virtual void CloseOverride() { }

    public virtual void UpdateDefault()
    {
        if (InputManager.instance.spacejoy.Cancel.WasPressed)
        {
            bookMenu.ExitSection();
        }
    }
}
