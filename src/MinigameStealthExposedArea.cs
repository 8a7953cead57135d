using UnityEngine;

/// <summary>
/// Marker component: Atma's triggers only check for its presence.
/// </summary>
public class MinigameStealthExposedArea : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
