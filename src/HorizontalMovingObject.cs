/*
 * Moves the object along its local x axis at speed units per second. Once it passes maxX (moving
 * right) or minX (otherwise), it wraps to the other bound, in world or local coordinates depending
 * on boundaryIsGlobal.
 */
using UnityEngine;

public class HorizontalMovingObject : MonoBehaviour {

    [SerializeField] float speed;

    Transform cam;

    public float minX;
	public float maxX;
	public bool boundaryIsGlobal = true;
	
    float width;

    void Awake() {
        cam = Camera.main.transform;

        width = maxX - minX;
    }

    // Update is called once per frame
    void Update() {
        transform.Translate(new Vector3(speed * Time.deltaTime, 0, 0));

        Vector3 pos;
		if(boundaryIsGlobal) {
			pos = transform.position;
	        if (speed > 0) {
	            if (pos.x >= maxX) {
	                // The overshoot is carried over: with minX -5, maxX 5 and x 5.2, the object
	                // lands at -4.8.
	                transform.position = new Vector3(minX + (pos.x - maxX), pos.y, pos.z);
	            }
	        }
	        else {
	            if (pos.x < minX) {
	                transform.position = new Vector3(maxX + (pos.x - minX), pos.y, pos.z);
	            }
	        }
		}
		else {
			pos = transform.localPosition;
	        if (speed > 0) {
	            if (pos.x >= maxX) {
	                transform.localPosition = new Vector3(minX + (pos.x - maxX), pos.y, pos.z);
	            }
	        }
	        else {
	            if (pos.x < minX) {
	                transform.localPosition = new Vector3(maxX + (pos.x - minX), pos.y, pos.z);
	            }
	        }
		}
    }
}
