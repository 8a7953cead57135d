using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Shows the splash for a while, then calls back.
/// </summary>
public class SplashScreen : MonoBehaviour
{
    public float duration = 2f;

    public void StartSplash(Action onDone)
    {
        gameObject.SetActive(true);
        StartCoroutine(Splash(onDone));
    }

    IEnumerator Splash(Action onDone)
    {
        yield return new WaitForSeconds(duration);
        onDone();
    }
}
