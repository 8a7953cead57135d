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
        // SMOOTHNESS steps a second, at least one, each an equal part of the change.
        int loop = Mathf.Max(1, (int)(time * SMOOTHNESS));
        float valueChanger = (target - current) / loop;
        for (int i = 0; i < loop; i++)
        {
            print("change value " + i);
            effect.Destroyed += valueChanger;
            yield return new WaitForSeconds(time / loop);
        }
        effect.Destroyed = target;
    }
}
