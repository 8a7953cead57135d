/*
 * Moves a cloud along its local x axis and keeps it within boundX of the camera's x by moving it
 * to the opposite edge when it leaves that range.
 */
using UnityEngine;

public class ParallaxCloud : MonoBehaviour
{
    [SerializeField] float speed;

    GameObject cam;

    [SerializeField] float boundX;


    // Start is called before the first frame update
    void Start()
    {
        if (boundX == 0) boundX = 5.35f;
        cam = GameObject.Find("Main Camera").gameObject;
       
    }

    // Update is called once per frame
    void Update()
    {
        transform.Translate(new Vector2(speed * Time.deltaTime, 0));


        if (transform.position.x > cam.transform.position.x + boundX) {

            // Unlike HorizontalMovingObject, the overshoot is dropped: with camera x 0, boundX
            // 5.35 and cloud x 5.4, the cloud goes to -5.35.
            transform.position = new Vector3(cam.transform.position.x - boundX, transform.position.y, transform.position.z);
        }
        if (transform.position.x < cam.transform.position.x - boundX) transform.position = new Vector3(cam.transform.position.x + boundX, transform.position.y, transform.position.z);
    }

    void checkBound()
    {
        if (Mathf.Abs(transform.position.x) > boundX) {

            Vector3 newPost = transform.position;
            newPost.x *= -1;
            transform.position = newPost;
        }
    }
}
