using System.Collections.Generic;

namespace NodeEditorFramework.Standard
{
    /// <summary>A gate of a room, connected to the gate on the other side; a blocked gate is not
    /// passed.</summary>
    public class GateConnectionKnob : ConnectionKnob
    {
        public bool Blocked;

        public new List<GateConnectionKnob> connections => base.connections.ConvertAll(c => (GateConnectionKnob)c);
    }
}
