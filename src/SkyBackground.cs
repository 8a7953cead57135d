/*
 * Holds three sky sprites for other code; needs a SpriteRenderer on the object.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]

public class SkyBackground : MonoBehaviour
{
    public Sprite customSkyNormal;
    public Sprite customSkyRainNormal;
    public Sprite customSkyRainHeavy;
}
