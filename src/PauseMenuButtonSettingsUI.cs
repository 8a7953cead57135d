/*
 * Pause menu button that also references a highlight arrow object.
 */
using UnityEngine;

public class PauseMenuButtonSettingsUI : PauseMenuButtonUI
{
    public GameObject highlightArrow;
}
