using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Drives the Destroyed value of a burn effect on the same object, directly or over time.
/// </summary>
public class BurnFxControl : MonoBehaviour
{

    [SerializeField] private _2dxFX_BurnFX effect;
    private const float SMOOTHNESS = 100;

    // Start is called before the first frame update
    void Start()
    {
        // Overwrites any inspector-assigned effect with the one on this object.
        effect = GetComponent<_2dxFX_BurnFX>();
    }

    public void SetEffect(float target)
    {
        effect.Destroyed = target;
    }

    public void FadeEffect(float target, float time)
    {
        print("Called fade effect");
        StartCoroutine(EaseEffect(target, time));
    }

    IEnumerator EaseEffect(float target, float time)
    {
        print("ease effect enumreator");
        float current = effect.Destroyed;
        // Rate per second; its sign follows the direction of change.
        float valueChanger = Mathf.Abs(current-target);
        valueChanger = valueChanger/ time;

        valueChanger = current > target ? -valueChanger : valueChanger;

        // If current equals target this divides by zero, and a distance larger than time makes
        // loop 0, so loop 0 also makes timerPerse divide by zero.
        int loop = (int)(time / Mathf.Abs(current - target));
        float timerPerse = time / loop;
        // Steps loop * 100 times, each adding a hundredth of the per-second rate.
        for (int i = 0; i < loop * SMOOTHNESS; i++)
        {
            print("change value " + i);
            effect.Destroyed += valueChanger / SMOOTHNESS; 
            yield return new WaitForSeconds(timerPerse / SMOOTHNESS);
        }
    }
}
