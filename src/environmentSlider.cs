/*
 * Defines slide entries, each an opacity or audio kind with a reversed flag and renderer or source
 * references, and a component holding a list of them.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class environmentSlide
{
    public enum slideType
    {
        opacity,audio
    };
    public slideType slidetype;
    public bool reversed;
    [HideInInspector]
    public SpriteRenderer SR;
    [HideInInspector]
    public AudioSource audio;
}
public class environmentSlider : MonoBehaviour
{
    [SerializeField]
    List<environmentSlide> enviroSlide;
}
