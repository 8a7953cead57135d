/*
 * Each LateUpdate, while isStaringplayer is set, flips the sprite to face the player's x position,
 * with flipX true meaning facing left.
 */
using UnityEngine;
using com.alvaren.asftu;

public class NPCLookAtPlayer : MonoBehaviour
{
    [SerializeField] bool isStaringplayer = true;
    SpriteRenderer sr;
    bool isFacingLeft;
    // Start is called before the first frame update
    void Start()
    {
        sr = GetComponent<SpriteRenderer>();
        isFacingLeft = sr.flipX;
    }



    private void LateUpdate()
    {
        if (!isStaringplayer) return;

        if(PlayerController.instance.transform.position.x > transform.position.x) {
            isFacingLeft = false; 
        }
        else {
            // A player at exactly the same x counts as being on the left.
            isFacingLeft = true;
        }

        sr.flipX = isFacingLeft;
    }

    public void SetLookAtPlayer(bool yes) {
        isStaringplayer = yes;
    }
}
