/*
 * Tracks quest progress in two static lists of QuestSaveData, matched to their QuestData by asset
 * name. AddProgress gives the same amount to both lists. A to-do quest keeps adding up and moves
 * to completedTodoList once it reaches its requirement. A bucket-list quest stops adding up once
 * complete and stays in its list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class QuestManager
{

    public static BucketListLibrary bucketListLibrary;

    public static  List<QuestSaveData> activeTodoList = new List<QuestSaveData>();
    public static List<QuestData> completedTodoList = new List<QuestData>();

    public static List<QuestSaveData> bucketList = new List<QuestSaveData>();

    public static void Init(BucketListLibrary bucketListLibrary)
    {
        QuestManager.bucketListLibrary = bucketListLibrary;
    }

    public static void AddQuestIntoTodoList(QuestData target)
    {
        // Adding the same quest twice creates two entries, and progress lookups by name reach only
        // the first one.
        activeTodoList.Add(new QuestSaveData(target));
    }

    public static void AddQuestIntoBucketList(QuestData target)
    {
        bucketList.Add(new QuestSaveData(target));
    }

    public static void AddProgress(QuestData questData, float progress)
    {
        AddProgressIntoTodoList(questData, progress);
        AddProgressIntoBucketList(questData, progress);
    }

    static void AddProgressIntoTodoList(QuestData questData, float progress)
    {
        int index = activeTodoList.FindIndex(quest => quest.name == questData.name);

        if (index < 0)
            return;

        QuestSaveData questDataSave = activeTodoList[index];
        questDataSave.progress += progress;

        // A completed quest moves from the active list to completedTodoList, so it is added once.
        if (questDataSave.questData.CheckComplete(questDataSave.progress))
        {
            // Completed
            completedTodoList.Add(questDataSave.questData);
            activeTodoList.RemoveAt(index);
        }
    }

    static void AddProgressIntoBucketList(QuestData questData, float progress)
    {
        int index = bucketList.FindIndex(quest => quest.name == questData.name);

        if (index < 0)
            return;

        QuestSaveData questDataSave = bucketList[index];

        // Progress on a bucket-list quest that is already complete is ignored, so its value stops
        // changing after the call that completes it.
        if (questDataSave.questData.CheckComplete(questDataSave.progress))
            return;


        questDataSave.progress += progress;

        if (questDataSave.questData.CheckComplete(questDataSave.progress))
        {
            // Completed
        }
    }
}

[System.Serializable]
public class QuestSaveData
{
    /// <summary>
    /// Not serialized, so only the name and progress are stored; the name is what links a save
    /// entry to its quest.
    /// </summary>
    [System.NonSerialized] public QuestData questData;
    
    public string name;
    public float progress;

    public QuestSaveData(QuestData data)
    {
        questData = data;
        name = questData.name;
        progress = 0;
    }
}
