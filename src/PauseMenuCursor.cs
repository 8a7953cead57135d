/*
 * Holds the arrow and plate images that make up a menu cursor.
 */
using UnityEngine;
using UnityEngine.UI;

/* Control's cursor display
 * 
 */
public class PauseMenuCursor : MonoBehaviour
{
    public Image arrow;
    public Image plate;
}
