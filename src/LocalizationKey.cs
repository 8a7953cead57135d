/// <summary>
/// Keys of localized texts; MenuLoad_Empty is the only key.
/// </summary>
public enum LocalizationKey { MenuLoad_Empty }
