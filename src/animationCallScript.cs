/*
 * Plays the serialized clip through this object's AudioSource whenever playClip is invoked.
 */
using UnityEngine;

public class animationCallScript : MonoBehaviour
{
    AudioSource audio;
    [SerializeField] AudioClip clip;

    void Start() {
        audio = GetComponent<AudioSource>();
    }

    /// <summary>
    /// Needs Start to have cached the AudioSource first.
    /// </summary>
    public void playClip() {
        audio.clip = clip;
        audio.Play();
    }
}
