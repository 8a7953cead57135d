/*
 * One-shot trigger: when a collider tagged Player enters, it runs the action chosen by TypeTrigger
 * on obj or on the camera's DynamicCamera. It then destroys its own GameObject unless dontDestroy
 * is set.
 */
using UnityEngine;

public class playerTriggerAction : MonoBehaviour
{
    enum triggerType { activator, deactivator, destroyer, instantiator, leftMovementBound, leftMovementFree, rightMovementBound, rightMovementFree}
    [SerializeField] triggerType TypeTrigger;
    [SerializeField] GameObject obj;
    [SerializeField] bool dontDestroy;

    //DYNAMIC CAMERA CONTROL
    [SerializeField] DynamicCamera cam;

    // Start is called before the first frame update
    void Start()
    {
        // Replaces any camera set in the Inspector with the main camera's DynamicCamera.
        cam = Camera.main.GetComponent<DynamicCamera>();   
    }

    
    void action()
    {
        switch (TypeTrigger)
        {
            case triggerType.activator:
                obj.SetActive(true);
                break;
            case triggerType.deactivator:
                obj.SetActive(false);
                break;
            case triggerType.destroyer:
                Destroy(obj);
                break;
            case triggerType.instantiator:
                // Creates a copy of obj with no parent.
                Instantiate(obj);
                break;
            // A left bound sets rightOnly and a right bound sets leftOnly; the Free cases clear
            // those same flags.
            case triggerType.leftMovementBound:
                cam.rightOnly = true;
                break;
            case triggerType.leftMovementFree:
                cam.rightOnly = false;
                break;
            case triggerType.rightMovementBound:
                cam.leftOnly = true;
                break;
            case triggerType.rightMovementFree:
                cam.leftOnly = false;
                break;
        }

        if (!dontDestroy) Destroy(this.gameObject);


    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Player") action();
    }
}
