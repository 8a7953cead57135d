/*
 * Drives one tab button of the book menu. It swaps the icon between selected and deselected
 * sprites, pulses the icon colour while highlighted, slides the button horizontally, and toggles
 * its "new" badge. Init caches the RectTransform that SetPosX moves.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class BookMenuSelectionButton : MonoBehaviour
{
    /// <summary>
    /// Highlight pulses the icon between white and this grey.
    /// </summary>
    static Color HIGHLIGHT_COLOR = new Color(0.75f, 0.75f, 0.75f);

    public Image icon;
    public Sprite selectedIcon;
    public Sprite deselectedIcon;
    public BookMenuSection targetSection;
    [SerializeField] Image newIcon;
    Vector3 initialPos;
    public RectTransform rectTransform;

    public void Init()
    {
        initialPos = transform.position;
        rectTransform = GetComponent<RectTransform>();
    }

    public void SetPosX(float posX, float timer = 0, float delay = 0)
    {
        // A timer of 0 sets the position at once; any other value animates it.
        if (timer == 0)
        {
            Vector2 pos = rectTransform.anchoredPosition;
            pos.x = posX;
            rectTransform.anchoredPosition = pos;
        }
        else
        {
            // Killing earlier tweens stops an older slide from fighting this one, and
            // SetUpdate(true) lets the slide run even when Time.timeScale is 0.
            rectTransform.DOKill();
            rectTransform.DOAnchorPosX(posX, timer).SetDelay(delay).SetUpdate(true);
        }
    }

    public void Highlight()
    {
        icon.color = Color.white;
        // Loops -1 with Yoyo repeats without end, going white to grey and back every 0.4 seconds.
        icon.DOColor(HIGHLIGHT_COLOR, 0.2f).SetLoops(-1, LoopType.Yoyo).SetUpdate(true);
    }

    public void DeHighlight()
    {
        icon.color = Color.white;
        // Killing the loop leaves the icon at the white just set.
        icon.DOKill();
    }

    public void DeSelect()
    {
        icon.sprite = deselectedIcon;
    }

    public void Select()
    {
        icon.sprite = selectedIcon;
    }

    public void UpdateNewIconVisibility(bool visible)
    {
        newIcon.gameObject.SetActive(visible);
    }
}
