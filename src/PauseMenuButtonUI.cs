/*
 * Menu button that tints its own text grey-blue while pressed and back to white on release or
 * exit; owning panels toggle its menuCursor.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class PauseMenuButtonUI : MenuButton
{
    public TextMeshProUGUI text;
    public PauseMenuCursor menuCursor;

    private void Awake()
    {
        text = GetComponent<TextMeshProUGUI>();
    }

    protected override void OnPointerDownOverride()
    {
        text.color = new Color(0.8f, 0.85f, 0.9f);
    }

    protected override void OnPointerExitOverride()
    {
        text.color = Color.white;
    }

    protected override void OnPointerUpOverride()
    {
        text.color = Color.white;
    }
}
