/// <summary>Marin's animation states; sameAsPrevious names no state.</summary>
public enum AnimationStateMarin { sameAsPrevious, idle, talk, walk }
