/*
 * Fungus command that sets or clears the block on one map gate and on the gate at the far end of
 * its first connection, then asks NavigatorManager to recompute the path. Both ends get the same
 * value, so they agree.
 */
using UnityEngine;
using NodeEditorFramework;
using NodeEditorFramework.Standard;

namespace Fungus 
{
    [CommandInfo("CatNavigator", "SetGateBlock", "Set Gate Block")]
    public class SetGateBlock : Command 
    {
        [SerializeField]
        protected GateReference gateReference;
        [SerializeField]
        protected bool block;

        public override void OnEnter()
        {
            GateConnectionKnob gate = MapNodeCanvas.GetGate(gateReference);

            if (gate != null)
            {
                gate.Blocked = block;

                if (gate.connected())
                {
                    // Only the first connection is updated.
                    gate.connections[0].Blocked = block;
                }
            }

            // The path is recomputed even when the gate lookup returns null.
            com.alvaren.asftu.NavigatorManager.Instance.UpdatePath();
            Continue();
        }

        public override string GetSummary()
        {
            GateConnectionKnob gate = MapNodeCanvas.GetGate(gateReference);


            if (gate != null)
            {
                // Shows the gate's owning node name followed by the gate name.
                return gate.body.name + " " + gate.name;
            }
            else
            {
                return "";
            }
        }
    }
}
