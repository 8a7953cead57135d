/*
 * Records a save point named after the scene's map and current chapter, then writes the chosen
 * slot and the main data before continuing.
 */
using UnityEngine;
using Fungus;
using com.alvaren.asftu;

[CommandInfo("", "SaveCommand", "SaveCommand", 0)]
public class SaveCommand : Command
{
    [SerializeField] private int index;

    public override void OnEnter()
    {
        string mapName = GameObject.FindObjectOfType<MapInfo>().GetComponent<MapInfo>().MapName;
        // General_Chapter is used as an index into CHAPTER_TITLE, so it must stay within that
        // array's bounds.
        string chapter = AsftuStatic.CHAPTER_TITLE[GlobalFlowchart.GetFlowchart().GetIntegerVariable("General_Chapter")];
        FungusManager.Instance.SaveManager.AddSavePoint(mapName, chapter);
        AsftuSaveManager.Instance.SaveSlot(index);
        AsftuSaveManager.Instance.SaveMainData();
        Continue();
    }

    public override string GetSummary()
    {
        return "Slot " + index;
    }
}
