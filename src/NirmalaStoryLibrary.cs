/*
 * Static access to the story image library set by Init. GetDesc returns "story " plus the index,
 * for example "story 3". A page is unlocked when the session's collectedNirmalaStoryList entry at
 * its index is true.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "NirmalaStoryLibrary", menuName = "NirmalaStoryLibrary", order = 51)]
public class NirmalaStoryLibrary : ScriptableObject
{
    public Sprite[] imageArr;
}

public static class NirmalaStoryManager
{
    public const int NUM_STORY = 12;

    public static NirmalaStoryLibrary library;

    public static string GetDesc(int indexStory)
    {
        return "story "+indexStory;
    }

    public static void Init(NirmalaStoryLibrary nirmalaStoryLibrary)
    {
        library = nirmalaStoryLibrary;
    }

    public static bool CheckIfPageUnlocked(int page)
    {
        return AsftuStatic.CurrentSessionData.collectedNirmalaStoryList[page];
    }
}
