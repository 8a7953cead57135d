/*
 * Keeps one AudioSource owner across scenes that can cross-fade to a new clip.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class SoundManager : MonoBehaviour
{
    AudioSource source;

    public static SoundManager instance;

    private void Awake()
    {
        if (instance == null)
            instance = this;
        else if (instance != this)
            Destroy(gameObject);

        DontDestroyOnLoad(gameObject);

        source = GetComponent<AudioSource>();

    }

    /// <summary>
    /// Fades out over 1 s and waits 1.5 s so the fade completes, then swaps the clip and fades back
    /// in over 1 s.
    /// </summary>
    private IEnumerator soundTransition(AudioClip clip)
    {
        source.DOFade(0, 1F);
        yield return new WaitForSeconds(1.5F);
        source.clip = clip;
        source.Play();
        source.DOFade(1, 1F);
    }
}
