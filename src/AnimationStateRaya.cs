/// <summary>Raya's animation states; sameAsPrevious names no state.</summary>
public enum AnimationStateRaya { sameAsPrevious, idle, talk, walk }
