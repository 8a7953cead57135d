using System.Collections.Generic;
using NodeEditorFramework.Standard;
using UnityEngine;

namespace com.alvaren.asftu
{
    /// <summary>
    /// Persistent cat navigator: keeps the room the player is in and the room to reach, finds the
    /// way with the fewest gates through gates that are not blocked, and shows the navigator.
    /// </summary>
    public class NavigatorManager : MonoBehaviour
    {
        public enum NavigatorType
        {
            Cat
        }

        public static NavigatorManager Instance;

        /// <summary>One navigator object per type, in the order of NavigatorType.</summary>
        public GameObject[] navigators;

        RoomNode currentRoom;
        RoomNode targetRoom;
        public List<GateConnectionKnob> path = new List<GateConnectionKnob>();

        void Awake()
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }

        /// <summary>Forgets the rooms and hides the navigators, before a scene is left.</summary>
        public void Reset()
        {
            currentRoom = null;
            targetRoom = null;
            path.Clear();
            foreach (GameObject navigator in navigators)
            {
                navigator.transform.SetParent(transform, false);
                navigator.SetActive(false);
            }
        }

        public void SetCurrentRoom(RoomReference room)
        {
            currentRoom = MapNodeCanvas.GetRoom(room);
            UpdatePath();
        }

        public void SetTargetRoom(RoomReference room)
        {
            targetRoom = MapNodeCanvas.GetRoom(room);
            UpdatePath();
        }

        /// <summary>
        /// Breadth-first from the current room, as MapReader walks the graph, passing only gates
        /// that are not blocked; the path stays empty when the target cannot be reached.
        /// </summary>
        public void UpdatePath()
        {
            path.Clear();
            if (currentRoom == null || targetRoom == null) return;
            var previous = new Dictionary<RoomNode, GateConnectionKnob>();
            var queue = new Queue<RoomNode>();
            queue.Enqueue(currentRoom);
            bool found = false;
            while (queue.Count > 0 && !found)
            {
                RoomNode room = queue.Dequeue();
                found = room == targetRoom;
                foreach (GateConnectionKnob gate in room.dynamicConnectionPorts)
                {
                    if (gate.Blocked || !gate.connected()) continue;
                    RoomNode next = (RoomNode)gate.connection(0).body;
                    if (next != currentRoom && !previous.ContainsKey(next))
                    {
                        previous[next] = gate;
                        queue.Enqueue(next);
                    }
                }
            }
            for (RoomNode step = targetRoom; found && step != currentRoom; step = (RoomNode)previous[step].body)
            {
                path.Insert(0, previous[step]);
            }
            Debug.Log("Navigator " + currentRoom.name + " to " + targetRoom.name + ": "
                + (found ? string.Join(" > ", path.ConvertAll(g => g.body.name + "/" + g.name)) : "no way"));
        }

        public void ShowNavigator(NavigatorType type, Transform parent, Vector3 position)
        {
            GameObject navigator = navigators[(int)type];
            navigator.transform.SetParent(parent, false);
            navigator.transform.position = position;
            navigator.SetActive(true);
        }
    }
}
