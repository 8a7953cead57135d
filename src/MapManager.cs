/*
 * Keeps a scene object only when its checkpoint matches the static TRto, which persists between
 * scenes with the target position and scene name.
 */
using UnityEngine;

public class MapManager : MonoBehaviour
{
    public static Vector2 staticMoveToPos;
    public static string sceneTo;
    public static int TRto;

    public string[] sceneName;

    public Vector2 moveToPos;

    public int checkpoint;

    public bool addCheckpoint;

	void Start()
	{   
		
        // An object named warung also stays for later checkpoints: with TRto 2, checkpoint 3 stays
        // and 1 is hidden.
        if(this.transform.name == "warung")
        {
            if(checkpoint < MapManager.TRto)  this.gameObject.SetActive(false);
        }
        else
        {
            if(checkpoint != MapManager.TRto)  this.gameObject.SetActive(false);
        }
	}  

    public static void setPos(Vector2 pos)
    {
        staticMoveToPos = pos;
    }
    
}
