/*
 * Positions and animates a Fungus say dialog kept as a single persistent instance. Callers place
 * it relative to a character or the camera, which also stores the spot in position. UpdatePosition
 * then forces the layout to rebuild and can shift the panel so its expander stays a margin inside
 * the screen edges. While LockPosition is set, Update re-applies the stored position every frame.
 * If the last UpdatePosition asked for clamping, Update also re-clamps, snaps the position to a
 * grid and hides the pointer once it leaves the expander's span.
 */
using DG.Tweening;
using Fungus;
using UnityEngine;
using UnityEngine.UI;

public class DialogBox : SayDialog
{

    #region Constants
    /// <summary>
    /// Margin in screen pixels kept between the expander's edges and the left and right screen
    /// edges when clamping.
    /// </summary>
    private const float MIN_DISTANCE_FROM_EDGE = 35f;
    #endregion

    #region Variables

    public static DialogBox instance;
    [HideInInspector] public SayDialog sayDialog;
    public RectTransform pointer;
    public RectTransform dialogPanel;
    public RectTransform expander;
    [SerializeField] private Image pointerColor, box;
    bool lockPosition;
    bool clampPosition;
    /// <summary>
    /// World position last set by Position or WorldPosition; Update restores the transform to it
    /// each frame while lockPosition is true.
    /// </summary>
    Vector2 position;

    public CanvasGroup container;

    #endregion

    #region Properties

    public bool LockPosition
    {
        get { return lockPosition; }
        set { lockPosition = value; }
    }

    #endregion

    #region UnityMethods

    protected override void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }

        DontDestroyOnLoad(gameObject);
        base.Awake();
        sayDialog = GetComponent<SayDialog>();
    }

    #endregion

    #region Methods

    /// <summary>
    /// Places the dialog 0.8 world units above the sum of person and pos; e.g. person (2, 1) and
    /// pos (0, 0.5) give (2, 2.3).
    /// </summary>
    public void Position(Vector2 person, Vector2 pos)
    {
        pos.y += 0.8f;

        position = transform.position = person + pos;
    }

    /// <summary>
    /// pos is an offset from the DynamicCamera's x and y, so the dialog keeps a fixed spot relative
    /// to the view; assigning the Vector2 sets z to 0.
    /// </summary>
    public void WorldPosition(Vector2 pos)
    {
        Vector2 _cameraPos = new Vector2(DynamicCamera.instance.transform.position.x, DynamicCamera.instance.transform.position.y);
        position = transform.position = _cameraPos + pos;
        print("dialog position = " + transform.position);
    }
    
    /// <summary>
    /// Moves only the pointer's world x, keeping its y and z.
    /// </summary>
    public void SetPointer(float xPos)
    {
        Vector3 pos = pointer.position;
        pos.x = xPos;
        pointer.position = pos;
    }
    
    public void SetColor(Color color)
    {
        box.color = color;
        pointerColor.color = color;
    }
    
    /// <summary>
    /// The panel's local x is reset to 0 first, so clamping starts from the unshifted spot rather
    /// than adding to an earlier shift. Forcing every child RectTransform and the canvases to
    /// update makes the expander's rect match the current content before its corners are measured.
    /// </summary>
    public void UpdatePosition(bool clamp)
    {
        Vector2 localPosition = dialogPanel.transform.localPosition;
        localPosition.x = 0;
        dialogPanel.transform.localPosition = localPosition;

        LayoutRebuilder.MarkLayoutForRebuild(dialogPanel);
        var _layouts = GetComponentsInChildren<RectTransform>();
        foreach (var layout in _layouts)
        {
            LayoutRebuilder.ForceRebuildLayoutImmediate(layout);
        }
        Canvas.ForceUpdateCanvases();
        // Stored so Update keeps clamping each frame after this call.
        clampPosition = clamp;
        if (clamp)
        {
            // Right is clamped before left here, so when the expander is wider than the space
            // between the margins, its left edge ends on the left margin.
            ClampPositionRight();
            ClampPositionLeft();
        }
    }
    
    private void ClampPositionRight()
    {
        // Only the x of this screen-to-world point is used, as the world x of the right margin.
        Vector3 rightLimit = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width - MIN_DISTANCE_FROM_EDGE, 0, 0));
        Vector3 extender = dialogPanel.TransformPoint(expander.rect.max);

        // Negative when the expander's right corner lies past the margin; e.g. limit 8.0 and
        // corner 8.5 give -0.5, moving the panel 0.5 left.
        float distance = rightLimit.x - extender.x;

        if (distance < 0)
        {
            Vector2 position = dialogPanel.transform.position;
            position.x += distance;
            dialogPanel.transform.position = position;
        }
    }
    
    private void ClampPositionLeft()
    {
        Vector3 leftLimit = Camera.main.ScreenToWorldPoint(new Vector3(MIN_DISTANCE_FROM_EDGE, 0, 0));
        Vector3 extender = dialogPanel.TransformPoint(expander.rect.min);

        // Negative when the left corner lies left of the margin; subtracting it moves the panel
        // right by that amount.
        float distance = extender.x - leftLimit.x;

        if (distance < 0)
        {
            Vector2 position = dialogPanel.transform.position;
            position.x -= distance;
            dialogPanel.transform.position = position;
        }
    }
    
    /// <summary>
    /// Snaps y to the nearest 0.1 and x to the nearest multiple of 0.03 world units, working in
    /// hundredths. E.g. x 1.25 gives value 125, remainder 2; since 2 is at least 1.5, value becomes
    /// 126 and x becomes 1.26.
    /// </summary>
    private void RoundPosition()
    {
        Vector3 position = transform.position;
        position.y = Mathf.Round (position.y * 10f) / 10f;

        float value = position.x;
        value *= 100;

        float remainder = Mathf.Repeat(value, 3);

        if (remainder < 1.5f)
            value -= remainder;
        else
            value = value - remainder + 3;

        position.x = value / 100;

        transform.position = position;
    }
    
    public void UpdatePointerVisibility(bool visible)
    {
        pointer.gameObject.SetActive(visible);
    }

    #region Animations

    /// <summary>
    /// Killing the panel's running tweens first stops repeated calls from stacking; the scale then
    /// grows from zero to one over 0.25 seconds with an overshooting ease.
    /// </summary>
    public void AnimateIn()
    {
        DOTween.Kill(dialogPanel);
        instance.dialogPanel.transform.localScale = Vector3.zero;
        instance.dialogPanel.DOScale(Vector3.one, 0.25f).SetEase(Ease.OutBack);
    }

    #endregion

    #endregion

    public void SetVisibility(bool visible)
    {
        // Only alpha changes; the group's raycast and interactable settings are left as they are.
        container.alpha = visible ? 1 : 0;
    }

    public void Update()
    {
        if (lockPosition)
        {
            transform.position = position;

                if (clampPosition)
            {
                // Left is clamped before right here, the reverse of UpdatePosition, so an expander
                // too wide for the screen ends on the right margin.
                ClampPositionLeft();
                ClampPositionRight();
                // Rounding acts on the root transform, while clamping moved the child panel.
                RoundPosition();

                 // The pointer is hidden when its x lies outside the expander's horizontal span;
                 // Update never shows it again.
                 if (pointer.transform.position.x < dialogPanel.TransformPoint(expander.rect.min).x ||
                    pointer.transform.position.x > dialogPanel.TransformPoint(expander.rect.max).x)
                {
                    UpdatePointerVisibility(false);
                }
            }
        }
    }
}
