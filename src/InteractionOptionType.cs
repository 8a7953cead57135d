/// <summary>
/// Kinds of interaction option; None means no option.
/// </summary>
public enum InteractionOptionType { None, Talk, SpaceDive, Dive, Item }
