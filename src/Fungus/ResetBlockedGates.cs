/*
 * Fungus command that clears blocked gates on the map canvas and then has NavigatorManager
 * recompute its path, so the route reflects the cleared gates, and continues.
 */
using UnityEngine;
using NodeEditorFramework;
using NodeEditorFramework.Standard;

namespace Fungus 
{
    [CommandInfo("CatNavigator", "ResetBlockedGates", "Reset Blocked Gates")]
    public class ResetBlockedGates : Command 
    {
        public override void OnEnter()
        {
            MapNodeCanvas.ResetBlockedGates();

            com.alvaren.asftu.NavigatorManager.Instance.UpdatePath();

            Continue();
        }
    }
}
