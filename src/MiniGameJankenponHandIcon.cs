/*
 * A component that exposes one SpriteRenderer, whose sprite the jankenpon minigame swaps.
 */
using UnityEngine;

public class MiniGameJankenponHandIcon : MonoBehaviour
{
    public SpriteRenderer icon;
}
