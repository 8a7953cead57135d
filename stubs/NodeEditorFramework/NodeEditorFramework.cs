// Stands in for the Node Editor Framework plug-in (namespace NodeEditorFramework): the graph
// base a game's own nodes build on. A NodeCanvas holds Nodes; a Node holds its connection
// ports (knobs); each port knows the node it sits on (body) and the ports it is connected to.
// All are ScriptableObjects, as in the plug-in, so they have a name and the engine's null
// rules. There is no editor here: graphs are built in code (see NodeCanvas.CreateNode,
// Node.CreateConnectionKnob, ConnectionPort.ApplyConnection).
using System.Collections.Generic;
using UnityEngine;

namespace NodeEditorFramework
{
    /// <summary>A graph: its nodes.</summary>
    public class NodeCanvas : ScriptableObject
    {
        public List<Node> nodes = new List<Node>();

        /// <summary>Makes a node of type T with the given name and adds it to the canvas.</summary>
        public T CreateNode<T>(string name) where T : Node
        {
            T node = CreateInstance<T>();
            node.name = name;
            node.canvas = this;
            nodes.Add(node);
            return node;
        }
    }

    /// <summary>A node of a canvas, with the ports added to it at run time.</summary>
    public class Node : ScriptableObject
    {
        public NodeCanvas canvas;
        public List<ConnectionPort> dynamicConnectionPorts = new List<ConnectionPort>();

        /// <summary>Makes a knob of type T with the given name on this node.</summary>
        public T CreateConnectionKnob<T>(string name) where T : ConnectionKnob
        {
            T knob = CreateInstance<T>();
            knob.name = name;
            knob.body = this;
            dynamicConnectionPorts.Add(knob);
            return knob;
        }
    }

    /// <summary>A port on a node (its body), connected to other ports, both ways.</summary>
    public class ConnectionPort : ScriptableObject
    {
        public Node body;
        public List<ConnectionPort> connections = new List<ConnectionPort>();

        /// <summary>The i-th port this one is connected to.</summary>
        public ConnectionPort connection(int index) => connections[index];

        /// <summary>Whether this port has any connection.</summary>
        public bool connected() => connections.Count > 0;

        /// <summary>Connects this port and another, each to the other; false if that is not possible.</summary>
        public bool ApplyConnection(ConnectionPort port)
        {
            if (port == null || port == this) return false;
            if (!connections.Contains(port)) connections.Add(port);
            if (!port.connections.Contains(this)) port.connections.Add(this);
            return true;
        }

        /// <summary>Removes the connection between this port and another, on both sides.</summary>
        public void RemoveConnection(ConnectionPort port)
        {
            connections.Remove(port);
            port?.connections.Remove(this);
        }
    }

    /// <summary>The usual port: a knob drawn on a node's side.</summary>
    public class ConnectionKnob : ConnectionPort
    {
    }
}
