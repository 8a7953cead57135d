/// <summary>Atma's animation states; sameAsPrevious names no state, so playing it leaves the
/// current one.</summary>
public enum AnimationStateAtma { sameAsPrevious, idle, talk, walk, run, openBook, closeBook, openBookSpacedive }
