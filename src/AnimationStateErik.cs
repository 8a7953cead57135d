/// <summary>Erik's animation states; sameAsPrevious names no state.</summary>
public enum AnimationStateErik { sameAsPrevious, idle, talk, walk }
