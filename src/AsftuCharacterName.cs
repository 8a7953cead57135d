/// <summary>
/// Playable characters by name; _none = 0 names no character.
/// </summary>
public enum AsftuCharacterName { _none = 0, Atma, Raya, Nirmala, Erik, Lulu, Marin }
