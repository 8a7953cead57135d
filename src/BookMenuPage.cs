using UnityEngine;
using DG.Tweening;

public class BookMenuPage : MonoBehaviour
{
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Read by other menu code; this class sets nothing itself.
    /// </summary>
    public bool canShow = true;
}
