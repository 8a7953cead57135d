/*
 * Three Fungus commands that pass a QuestData asset to static QuestManager methods to add
 * progress, add it to the bucket list, or add it to the to-do list. Each continues immediately.
 */
using UnityEngine;
using Fungus;


[CommandInfo("Quest", "AddQuestProgress", "AddQuestProgress", 0)]
public class AddQuestProgress : Command
{
    public QuestData questData;
    public float progress;

    public override void OnEnter()
    {
        // The float progress is passed unchanged, and QuestManager decides how it accumulates.
        QuestManager.AddProgress(questData, progress);
        Continue();
    }
}

[CommandInfo("Quest", "AddQuestToBucketList", "AddQuestToBucketList", 0)]
public class AddQuestToBucketList : Command
{
    public QuestData questData;

    public override void OnEnter()
    {
        QuestManager.AddQuestIntoBucketList(questData);
        Continue();
    }
}

[CommandInfo("Quest", "AddQuestToToDoList", "AddQuestToToDoList", 0)]
public class AddQuest : Command
{
    public QuestData questData;

    public override void OnEnter()
    {
        QuestManager.AddQuestIntoTodoList(questData);
        Continue();
    }
}
