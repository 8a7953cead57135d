/*
 * Sets each listed AudioSource's volume from the player's x position within this sprite's
 * horizontal bounds while the player is inside the trigger, scaled by maxVolume. Example: with
 * bounds 0 to 10, the player at x 4 and a maxVolume of 0.5, the volume is 0.2, or (4 - 10) / (0 -
 * 10) * 0.5 = 0.3 when reversed. Volumes stay at their last value once the player leaves.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class audioProperty
{
    public AudioSource audio;
    public bool reversed;
    [Range(0, 1)]
    public float maxVolume = 1f;
}

public class audioSlider : MonoBehaviour
{
    [SerializeField]
    private List<audioProperty> audio;
    SpriteRenderer sr;

    [SerializeField]
    private bool reversed;
    private bool playerInRange;

    Transform player;

    Vector3 minBound;
    Vector3 maxBound;

    // Start is called before the first frame update
    void Start()
    {
        // An empty list falls back to one entry using this object's AudioSource and the
        // component-level reversed flag.
        if (audio.Count==0)
        {
            audioProperty newAudioprop = new audioProperty();
            newAudioprop.audio = GetComponent<AudioSource>();
            newAudioprop.reversed = reversed;

            audio.Add(newAudioprop);
        }
        player = GameObject.FindGameObjectWithTag("Player").transform;
        sr = GetComponent<SpriteRenderer>();
        // The bounds are read once, so moving or resizing the sprite later has no effect.
        minBound = sr.bounds.min;
        maxBound = sr.bounds.max;
    }

    private void Update()
    {
        if (playerInRange)
        {
            for (int i = 0; i < audio.Count; i++)
            {
                if (audio[i].reversed)
                    audio[i].audio.volume = (player.position.x - maxBound.x) / (minBound.x - maxBound.x) * audio[i].maxVolume;
                else
                    audio[i].audio.volume = (player.position.x - minBound.x) / (maxBound.x - minBound.x) * audio[i].maxVolume;
            }
        }
    }
    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
            playerInRange = true;
    }

    void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
            playerInRange = false;
    }
}
