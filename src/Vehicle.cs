/*
 * Drives a vehicle along its local x axis. Once it is farther than |boundX| from x 0, the code
 * mirrors its x across 0 and plays a random animation state from animName.
 */
using UnityEngine;

public class Vehicle : MonoBehaviour
{
    
    [SerializeField] float speed;
   
    [SerializeField] float boundX;

    Animator anim;
    [SerializeField] string[] animName;

    // Start is called before the first frame update
    void Start()
    {
        anim = GetComponent<Animator>();
        RandomizeAnimation();
    }

    // Update is called once per frame
    void Update()
    {
        transform.Translate(new Vector2(speed * Time.deltaTime, 0));


        if (Mathf.Abs(transform.position.x) > Mathf.Abs(boundX)) {

            Vector3 newPos = transform.position;
            newPos.x *= -1;
            transform.position = newPos;

            RandomizeAnimation();
        }
    }

    void RandomizeAnimation()
    {
        // The int overload of Random.Range excludes its upper bound, so every index can be picked.
        anim.Play(animName[Random.Range(0, animName.Length)]);
    }
}
