/*
 * Sets the grayscale amount on this object's _2dxFX_GrayScale component, which Start fetches.
 */
using UnityEngine;

public class GrayscaleController : MonoBehaviour
{
    private _2dxFX_GrayScale effect;

    void Start()
    {
        effect = GetComponent<_2dxFX_GrayScale>();
    }
    public void SetGrayscale(float target)
    {
        effect._EffectAmount = target;
    }
}
