/*
 * Builds a column of twelve text rows and fills them with quest names one at a time. StartMiniGame
 * must run before AddQuest, since AddQuest writes into the rows it creates.
 */
using UnityEngine;
using TMPro;
using com.alvaren.asftu;

public class MinigameBucketList : MonoBehaviour
{
    private int maxBucketList = 12;
    private int indexList = 0;

    public TextMeshPro textPrefab;
    public TextMeshPro[] textArr;

    public void StartMiniGame()
    {
        textArr = new TextMeshPro[maxBucketList];

        //init
        textArr[0] = textPrefab;

        textPrefab.text = "";

        Vector3 pos = textPrefab.transform.localPosition;

        for (int i = 1; i < maxBucketList; i++)
        {
            // Each clone is copied from the previous row and placed 0.24 lower, so the last row
            // sits 2.64 below the first; afterwards textPrefab refers to that last clone.
            textPrefab = Instantiate(textPrefab.gameObject, textPrefab.transform.parent).GetComponent<TextMeshPro>();

            pos.y -= 0.24f;
            textPrefab.transform.localPosition = pos;

            textArr[i] = textPrefab;
        }
    }

    public void AddQuest(QuestData quest)
    {
        QuestManager.AddQuestIntoBucketList(quest);

        // indexList is the next empty row and must stay below twelve.
        TextMeshPro t = textArr[indexList];

        t.color = new Color(0f, 0f, 0f, 1f);
        t.gameObject.AddComponent<TypeWriterTextMeshPro>().StartAnimate("- " + quest.name, t, 0.1f);

        indexList++;
    }
}
