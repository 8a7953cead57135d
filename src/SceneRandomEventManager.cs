using System.Collections.Generic;
using Fungus;
using UnityEngine;

/// <summary>
/// Plays the flowchart blocks named in eventList in random order. No name repeats until every one
/// has played.
/// </summary>
public class SceneRandomEventManager : MonoBehaviour
{
    List<string> availableEventList = new List<string>();
    bool readyToCallRandomEvent = false;

    public Flowchart flowchart;
    public List<string> eventList;

    public void SetReadyToCallRandomEvent()
    {
        readyToCallRandomEvent = true;
    }

	// Update is called once per frame
	public void Update ()
    {
        // Starts at most one event per frame, however many times it was requested.
        if (readyToCallRandomEvent)
        {
            StartRandomEvent();
            readyToCallRandomEvent = false;
        }
	}

    void StartRandomEvent()
    {
        string name = GetAndRemoveRandomEvent();
        // Stopping first makes the block restart if it is already running.
        flowchart.StopBlock(name);
        flowchart.ExecuteBlock(name);
    }

    string GetAndRemoveRandomEvent()
    {
        //check available events, if none (happens after all events has been called)
        if(availableEventList.Count <= 0)
        {
            // When the list is used up it is refilled. An empty eventList leaves it empty, and
            // indexing it then fails.
            for(int i = 0; i < eventList.Count; i++)
            {
                availableEventList.Add(eventList[i]);
            }
        }

        //randomize within selection 
        int index = Random.Range(0, availableEventList.Count);
        string name = availableEventList[index];

        //remove item from the available random list
        availableEventList.RemoveAt(index);

        return name;
    }
}
