using System.Collections;
using UnityEngine;
using TMPro;

/// <summary>
/// Types a text out into a TextMeshPro, one character per interval.
/// </summary>
public class TypeWriterTextMeshPro : MonoBehaviour
{
    public void StartAnimate(string text, TextMeshPro target, float interval)
    {
        StartCoroutine(Animate(text, target, interval));
    }

    IEnumerator Animate(string text, TextMeshPro target, float interval)
    {
        for (int i = 1; i <= text.Length; i++)
        {
            target.text = text.Substring(0, i);
            yield return new WaitForSeconds(interval);
        }
    }
}
