/// <summary>Global variable condition of an EventChapter.</summary>
[System.Serializable]
public class GlobalVariableCondition { }
