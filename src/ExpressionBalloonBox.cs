using UnityEngine;

/// <summary>
/// The expression balloon shown above a character (or at a place on the camera) by
/// ExpressionCommand; one sprite per expression.
/// </summary>
public class ExpressionBalloonBox : MonoBehaviour
{
    public enum Expression
    {
        Empty,
        Exclamation,
        Exclamation2,
        Question,
        Dots
    }

    public static ExpressionBalloonBox instance;
    public SpriteRenderer sr;
    public Sprite[] expressionSprites;
    /// <summary>Offset from the character's position to above its head.</summary>
    public Vector2 headOffset = new Vector2(0f, 1f);

    void Awake()
    {
        instance = this;
    }

    public void Position(Vector3 charPosition, Vector2 customPosition)
    {
        transform.position = new Vector3(charPosition.x + headOffset.x + customPosition.x,
            charPosition.y + headOffset.y + customPosition.y, transform.position.z);
    }

    public void CamPosition(Vector2 customPosition)
    {
        Vector3 cam = Camera.main.transform.position;
        transform.position = new Vector3(cam.x + customPosition.x, cam.y + customPosition.y, transform.position.z);
    }

    public void Express(Expression expression)
    {
        sr.sprite = expressionSprites[(int)expression];
    }
}
