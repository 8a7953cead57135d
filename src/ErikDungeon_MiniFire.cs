/*
 * Shows a small fire by playing the Animator state named after its color number. currentColor
 * starts as defaultColor and is changed from outside; UpdateFire replays it, while LightFire plays
 * any color without storing it.
 */
using UnityEngine;

public class ErikDungeon_MiniFire : MonoBehaviour
{
    Animator anim;

    [SerializeField] int defaultColor;

    public const int EMPTY = 0;
    public const int BLUE = 1;
    public const int GREEN = 2;
    public const int RED = 3;
    public const int YELLOW = 4;
    public const int ORANGE = 5;
    public const int PURPLE = 6;

    public int currentColor;

    // Start is called before the first frame update
    void Start()
    {
        anim = GetComponent<Animator>();
        anim.Play(defaultColor + "");
        currentColor = defaultColor;
    }

    public void LightFire(int colorNumber)
    {
        anim.Play(colorNumber + "");
    }

    public void UpdateFire()
    {
        anim.Play(currentColor + "");
    }
}
