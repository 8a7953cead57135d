/*
 * Starting session progress: story flags sized by NirmalaStoryManager.NUM_STORY, plus item and
 * collectible lists seeded with starter entries.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class SessionData
{
    public bool[] collectedNirmalaStoryList;

    public List<string> currentItemList = new List<string>();
    public List<string> collectedItemList = new List<string>() { "Baton", "Ladder" };
    public List<string> newItemList = new List<string>();
    public List<string> collectedCollectibleList = new List<string>() { "Cimol" };
    public List<string> newCollectibleList = new List<string>();


    public SessionData()
    {
        // Entries 3 and 5 start collected and the rest stay false. NUM_STORY must be at least 6,
        // or this constructor throws.
        collectedNirmalaStoryList = new bool[NirmalaStoryManager.NUM_STORY];
        collectedNirmalaStoryList[0] = false;
        collectedNirmalaStoryList[3] = true;
        collectedNirmalaStoryList[5] = true;
    }
}
