/*
 * Logs, at start-up, a gate-by-gate route between two rooms of a node-graph map. GetShortestPath
 * searches rooms breadth-first from the start, records for each newly reached room the gate that
 * first led there, then walks those gates back from the target and reverses them, giving a route
 * with the fewest gates.
 */
using NodeEditorFramework;
using NodeEditorFramework.Standard;
using System.Collections.Generic;
using UnityEngine;

public class MapReader : MonoBehaviour
{
    public MapNodeCanvas map;
    public RoomNode room;
    public RoomNode startRoom;
    public RoomNode targetRoom;


    private void Start()
    {
        // Each step prints as owning room name, slash, gate name; an unreachable target logs an
        // empty line.
        Debug.Log(string.Join(" > ", GetShortestPath(startRoom, targetRoom).ConvertAll(g => g.body.name + "/" + g.name)));
    }

    public List<GateConnectionKnob> GetShortestPath(RoomNode start, RoomNode target)
    {
        List<GateConnectionKnob> path = new List<GateConnectionKnob>();
        Queue<RoomNode> queue = new Queue<RoomNode>();
        Dictionary<RoomNode, GateConnectionKnob> previousEdges = new Dictionary<RoomNode, GateConnectionKnob>();

        queue.Enqueue(start);

        bool found = false;

        while (queue.Count > 0)
        {
            RoomNode currentNode = queue.Dequeue();

            if (currentNode == target)
            {
                found = true;
                break;
            }

            foreach (GateConnectionKnob gateKnob in currentNode.dynamicConnectionPorts)
            {
                if (gateKnob.connections.Count > 0)
                {
                    // Only a gate's first connection is followed, and its body is cast to
                    // RoomNode.
                    RoomNode neighbor = (RoomNode)gateKnob.connection(0).body;
                    if (!previousEdges.ContainsKey(neighbor))
                    {
                        previousEdges[neighbor] = gateKnob;
                        queue.Enqueue(neighbor);
                    }
                }
            }
        }

        // An empty list means unreachable, or start equals target.
        if (found)
        {
            RoomNode step = target;
            while (step != start)
            {
                GateConnectionKnob previousGateKnob = previousEdges[step];
                path.Add(previousGateKnob);
                // A gate's body is the room it leaves from, so this steps one room back.
                step = (RoomNode)previousGateKnob.body;
            }
            path.Reverse();
        }

        return path;
    }
}
