using UnityEngine;

/// <summary>The flappy minigame's duck, held by Flappy_Controller.</summary>
public class Flappy_Duck : MonoBehaviour { }
