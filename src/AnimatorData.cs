using UnityEngine;

/// <summary>Animator set chosen by the Animate Animator command.</summary>
public class AnimatorData : MonoBehaviour { }
