/*
 * Holds input button names that scripts pass to Unity's Input button queries.
 */
using UnityEngine;

public class Control : MonoBehaviour
{
    public static string space = "Space";
    public static string back = "Back";
    public static string run = "Run";
}
