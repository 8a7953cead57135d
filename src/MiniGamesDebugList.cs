/*
 * Serializable pair of a display title and a scene name for a list of mini games.
 */
using UnityEngine;
[System.Serializable]
public class MiniGamesDebugList
{
    public string title;
    public string scene;
}
