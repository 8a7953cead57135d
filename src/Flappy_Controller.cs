/*
 * Runs a timed round: Space starts it while time remains, then each frame the timer counts down
 * from MAXTIMER and progress grows unless a collision flag is set. Reaching FINALPOINT calls Win,
 * running out of time calls Lose, and two UI transforms are scaled to show both ratios.
 */
using UnityEngine;
public class Flappy_Controller : MonoBehaviour
{
    public static Flappy_Controller instance;
    private float progress;
    [HideInInspector] public bool gameOver = false;
    [HideInInspector] public float scrollSpeed = -1.5f;
    [HideInInspector] public bool gameStart = false;
    private const float FINALPOINT = 20;
    private const float MAXTIMER = 60;
    private float timer = 0;
    [HideInInspector] public bool isCollided = false;
    public bool isFlappy = false;
    [SerializeField] Flappy_Duck player;
    [SerializeField] Transform timerUI;
    [SerializeField] Transform progressUI;
    void Awake()
    {
        // Keeps a single static instance, and any later copy destroys its own GameObject.
        if (instance == null)
            instance = this;
        else if (instance != this)
            Destroy(gameObject);
        timer = MAXTIMER;
    }

    void Update()
    {
        if (!gameStart && timer > 0 && Input.GetButtonDown(Control.space))
        {
            gameStart = true;
        }
        if (gameStart)
        {
            timer -= Time.deltaTime;
            if (timer <= 0)
            {
                gameStart = false;
                Lose();
            }

            if(!isCollided)
            {
                // At 0.5 per second, progress reaches the FINALPOINT of 20 after 40 seconds
                // without collision, inside the 60-second timer.
                progress += 0.5f*Time.deltaTime;
            }
            if(progress >= FINALPOINT)
            {
                gameStart = false;
                Win();
            }

            // The scales show fractions, so 30 seconds left gives a Y scale of 0.5.
            timerUI.transform.localScale = new Vector3(1,timer/MAXTIMER,1);
            progressUI.transform.localScale = new Vector3(progress/FINALPOINT,1,1);
        }

    }
    public void BirdDied()
    {
        gameOver = true;
    }
    public void exit()
    {
        Application.Quit();
    }
    void Win()
    {
        print("Win");
    }
    void Lose()
    {
        print("Lose");
    }    
}
