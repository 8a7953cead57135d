/*
 * Holds the room map as serialized room and gate data and rebuilds a node graph from it when
 * enabled. It first creates a RoomNode per room with a GateConnectionKnob per gate, then connects
 * each gate to the gate named by its to field. The static lookups work through the asset loaded
 * from Resources at RESOURCE_PATH and find rooms and gates by name. They return null for a null
 * reference, and ResetBlockedGates clears the Blocked flag on every gate.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace NodeEditorFramework.Standard
{
    /// <summary>
    /// The map of rooms and the gates between them, loaded from Resources. The asset keeps each
    /// room with its gates and the gate each leads to ("Room/gate"); the node graph is built from
    /// them when the asset loads.
    /// </summary>
    public class MapNodeCanvas : NodeCanvas
    {
        public const string RESOURCE_PATH = "MapNodeCanvas";

        [Serializable]
        public class GateData
        {
            public string name;
            /// <summary>
            /// Room and gate joined by a slash; for example Hall/east splits into room Hall and
            /// gate east.
            /// </summary>
            public string to;
        }

        [Serializable]
        public class RoomData
        {
            public string name;
            public List<GateData> gates = new List<GateData>();
        }

        public List<RoomData> rooms = new List<RoomData>();

        static MapNodeCanvas Map => Resources.Load<MapNodeCanvas>(RESOURCE_PATH);

        void OnEnable()
        {
            foreach (RoomData room in rooms)
            {
                RoomNode node = CreateNode<RoomNode>(room.name);
                foreach (GateData gate in room.gates) node.CreateConnectionKnob<GateConnectionKnob>(gate.name);
            }
            // A second pass is needed because a gate may lead to a room that comes later in the
            // list, and that room's knobs exist only after the first pass.
            foreach (RoomData room in rooms)
            {
                foreach (GateData gate in room.gates)
                {
                    // Only the first two parts are used, so a target without a slash has no gate
                    // part.
                    string[] to = gate.to.Split('/');
                    Find(room.name, gate.name).ApplyConnection(Find(to[0], to[1]));
                }
            }
        }

        GateConnectionKnob Find(string room, string gate)
        {
            RoomNode node = FindRoom(room);
            // Returns null for an unknown room; for a known room it returns its first port with a
            // matching name.
            return node == null ? null : (GateConnectionKnob)node.dynamicConnectionPorts.Find(k => k.name == gate);
        }

        RoomNode FindRoom(string room) => (RoomNode)nodes.Find(n => n.name == room);

        public static RoomNode GetRoom(RoomReference reference)
        {
            return reference == null ? null : Map.FindRoom(reference.room);
        }

        public static GateConnectionKnob GetGate(GateReference reference)
        {
            return reference == null ? null : Map.Find(reference.room, reference.gate);
        }

        public static void ResetBlockedGates()
        {
            // Resets the map's flags in place, so a blocked gate stays blocked until this runs.
            foreach (Node node in Map.nodes)
            {
                foreach (GateConnectionKnob gate in node.dynamicConnectionPorts) gate.Blocked = false;
            }
        }
    }
}
