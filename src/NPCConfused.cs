using UnityEngine;

/// <summary>
/// Flips the sprite every delay seconds so the NPC looks left and right.
/// </summary>
public class NPCConfused : MonoBehaviour
{
    [SerializeField] bool isConfused = true;

    [SerializeField] float delay = 0.25f;
    float time;
    
    SpriteRenderer sr;

    // Start is called before the first frame update
    void Start()
    {
        time = delay;

        sr = GetComponent<SpriteRenderer>();
        
    }

    // Update is called once per frame
    void Update()
    {
        if (!isConfused) return;


        time -=  Time.deltaTime;        
        if ( time <= 0) Confuses();

    }

    void Confuses() {
        time = delay;
        sr.flipX = !sr.flipX;
    }

    public void SetConfused(bool yes) {
        if (yes){
            // Turning it on restarts the countdown, so the first flip waits a full delay.
            time = delay;
        }

        isConfused = yes;
    }
}
