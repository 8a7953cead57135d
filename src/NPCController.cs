/*
 * Drives an NPC that walks back and forth between x targets, plus a helper that places a flower
 * for it. Awake passes the serialized targets through SetPatrollingPosition, which sets world x
 * values and the first direction. Update walks toward the current target; on arrival StartWait
 * plays the wait state and advances the target, and EndWait later faces the new target and
 * resumes. SetPaused and SetPatrolling switch this loop from outside.
 */
using UnityEngine;

[System.Serializable]
public class NPCSpacediveFlowerController {
    public Vector2 position;

    Animator animator;

    public void SetVisibility(bool visible) {
        animator.gameObject.SetActive(visible);
    }

    public void Init(Transform flowerContainer) {
        // Needs SpacediveManager.Instance to exist already; the flower is created hidden as a
        // child of flowerContainer and placed at position in that container's local space.
        animator = Object.Instantiate(SpacediveManager.Instance.spaceDiveFlowerTargetPrefab, flowerContainer).GetComponent<Animator>();
        animator.gameObject.SetActive(false);
        animator.transform.localPosition = position;
    }

    public void Bloom() {
        animator.Play("bloom");
    }
}

public class NPCController : MonoBehaviour
{

    [SerializeField] float speed = 0.5f;
    [SerializeField] float waitDelay = 0.5f;

    [SerializeField] float[] patrollingPos = new float[1];
    [SerializeField] bool patrolingPosIsRelative = false;

    [SerializeField] string move = "walk";
    [SerializeField] string wait = "idle";


    [SerializeField] bool isPatrolling;

    float trueSpeed;
    
    float waitTimer;

    SpriteRenderer sr;
    Animator anim;

    //TRUE PATROLLING TARGET POST
    int currentTarget;
    bool isWait;

    bool isFacingLeft;

    public NPCSpacediveFlowerController spacediveFlower = new NPCSpacediveFlowerController();

    void Awake() {
        anim = GetComponent<Animator>();
        
        if (GetComponent<SpriteRenderer>()) {
            sr = GetComponent<SpriteRenderer>();
            isFacingLeft = sr.flipX;
        }

        SetPatrollingPosition(patrollingPos, patrolingPosIsRelative);

        if (isPatrolling) anim.Play(move);

        spacediveFlower.Init(transform);
    }
  

    // Update is called once per frame
    void Update()
    {
        if (!isPatrolling) return;


        if (isWait) {
            waitTimer -= Time.deltaTime;
            if (waitTimer <= 0) {
                EndWait();
            }
        }
        else { 

            // Arrival is tested before the move, so the arrival frame still steps once more, and a
            // target crossed within one frame still counts because the tests use >= and <=.
            if (trueSpeed > 0) {
                if ( sr.flipX) {
                    sr.flipX = false;
                }

                if ( transform.position.x >= patrollingPos[currentTarget]) {
                    StartWait();  
                }
            }
            else { 
                if ( !sr.flipX) {
                    sr.flipX = true;
                }

                if (transform.position.x <= patrollingPos[currentTarget]) {
                    StartWait();
                }
            }

            transform.Translate(new Vector2(trueSpeed * Time.deltaTime, 0));             

            
        }
    }

    void StartWait() {
        isWait = true;
        waitTimer = waitDelay;
        anim.Play(wait);
        // The next target is chosen now, but the direction only changes in EndWait, once the wait
        // runs out.
        UpdateTarget();        
    }

    void EndWait() {
        UpdateDirection();
        isWait = false;
        anim.Play(move);
        
    }

    void UpdateDirection() {

        // An empty target array leaves trueSpeed unchanged; an x equal to the target counts as
        // moving right.
        if (currentTarget < patrollingPos.Length) {
            if (transform.position.x > patrollingPos[currentTarget]){
                isFacingLeft = true;
                trueSpeed = -speed;
            }
            else {
                isFacingLeft = false;
                trueSpeed = speed;
            }
        }
        
        sr.flipX = isFacingLeft;        
    }

    public void SetPatrolling(bool yes) {
        Debug.Log("SetPatroling");
        isPatrolling = yes;
        currentTarget = 0;

        if (isPatrolling) {
            UpdateDirection();
            anim.Play(move);
        } 
    }

    /// <summary>
    /// Keeps a copy of the caller's array; relative positions are offset by the current x.
    /// </summary>
    public void SetPatrollingPosition(float[] position, bool positionIsRelative) {
        patrollingPos = (float[])position.Clone();
        patrolingPosIsRelative = positionIsRelative;

        if (patrolingPosIsRelative) {

            Vector3 pos = transform.position;

            for (int i = 0; i < patrollingPos.Length; i++) {
                // Offsets {-2, 2} on an NPC at x 10 become world targets 8 and 12.
                patrollingPos[i] += pos.x;
            }
        }

        currentTarget = 0;
        UpdateDirection();
    }

    void UpdateTarget() {
        
            
        currentTarget++;

        // Targets are visited in order and cycle: with three targets the index goes 0, 1, 2, 0.
        if (currentTarget >= patrollingPos.Length) currentTarget = 0;
    }

    public void SetPaused(bool paused) {
        // Disabling the component stops Update, so walking and the wait timer freeze; on resume
        // the walk animation returns only if the NPC was not mid-wait.
        this.enabled = !paused;

        if (!this.enabled) { 
            if (isPatrolling) {
                anim.Play(wait);
            }
        }
        else {

            if (isPatrolling && !isWait) {
                anim.Play(move);
            } 
        }
    }
}
