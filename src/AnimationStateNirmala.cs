/// <summary>Nirmala's animation states; sameAsPrevious names no state.</summary>
public enum AnimationStateNirmala { sameAsPrevious, idle, talk, walk }
