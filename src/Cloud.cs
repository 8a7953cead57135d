/*
 * Stores a speed value and swaps the sprite shown by the SpriteRenderer that Awake fetches, so
 * SetSprite needs Awake to have run.
 */
using UnityEngine;

public class Cloud : MonoBehaviour
{
    public float speed;

    public  SpriteRenderer spriteRenderer;

    private void Awake()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
    }

    public void SetSpeed(float speed)
    {
        this.speed = speed;
    }

    public void SetSprite(Sprite sprite)
    {
        spriteRenderer.sprite = sprite;
    }
}
