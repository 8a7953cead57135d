/*
 * Shows a large flame by playing the Animator state named after a color number, starting from
 * defaultColor. LightFire plays a color without recording it, so Updateflame returns to the color
 * stored at Start.
 */
using UnityEngine;

public class ErikDungeon_BigFlame : MonoBehaviour
{
    Animator anim;

    [SerializeField] int defaultColor;

    public const int EMPTY = 0;
    public const int BLACK = 1;
    public const int RED = 2;
    public const int ORANGE = 3;
    public const int PURPLE = 4;
    public const int WHITE = 5;

    int currentColor;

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

    public void Updateflame()
    {
        anim.Play(currentColor + "");
    }
}
