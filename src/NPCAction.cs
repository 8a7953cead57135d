/*
 * Two Fungus commands that pass inspector settings to an NPCController, one setting its patrol
 * positions and the other toggling its spacedive flower. Both continue immediately.
 */
using UnityEngine;

using Fungus;

[CommandInfo("NPC", "SetNPCPatrolPosition", "SetNPCPatrolPosition", 0)]
public class SetNPCPatrolPosition : Command
{
    public NPCController npc;
    public float[]       patrolingPosition;
    public bool          positionIsRelative;

    public override void OnEnter()
    {
        // The array and flag are passed unchanged, and the controller decides how relative
        // positions are resolved.
        npc.SetPatrollingPosition(patrolingPosition, positionIsRelative);

        Continue();
    }

    public override string GetSummary()
    {
        if (npc == null) return "Error";
        return npc.name;
    }
}

[CommandInfo("NPC", "SetNPCSpacediveFlowerVisibility", "SetNPCSpacediveFlowerVisibility", 0)]
public class SetNPCSpacediveFlowerVisibility : Command
{
    [SerializeField] private NPCController npc;
    [SerializeField] private bool visible;

    public override void OnEnter()
    {
        npc.spacediveFlower.SetVisibility(visible);
        
        Continue();
    }

    public override string GetSummary()
    {
        string npcName = "";

        // The summary is the object name followed by True or False, for example Guard True.
        if (!npc) npcName = "No NPC Found";
        else
        {
            npcName = npcName + npc.gameObject.name + " " + visible.ToString();
        }

        return npcName;
    }
}
