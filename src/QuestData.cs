/*
 * Quest definition asset; a quest is complete once its progress reaches the requirement,
 * inclusive.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "QuestData", menuName = "QuestData", order = 51)]
public class QuestData : ScriptableObject
{
    public float requirement;

    public bool CheckComplete(float progress)
    {
        return progress >= requirement;
    }
}
