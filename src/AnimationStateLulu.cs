/// <summary>Lulu's animation states; sameAsPrevious names no state.</summary>
public enum AnimationStateLulu { sameAsPrevious, idle, talk, walk }
