// Stand-in for the 2dxFX sprite effects (_2dxFX_GrayScale, _2dxFX_BurnFX): a plain stand-in.
// Each component only holds the effect amount that the game sets and reads; nothing is drawn.
using UnityEngine;

public class _2dxFX_GrayScale : MonoBehaviour
{
    /// <summary>How grey the sprite is, 0 (none) to 1 (full).</summary>
    public float _EffectAmount;
}

public class _2dxFX_BurnFX : MonoBehaviour
{
    /// <summary>How far the sprite has burnt away, 0 (whole) to 1 (gone).</summary>
    public float Destroyed;
}
