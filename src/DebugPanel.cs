using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>The debug panel's texts and lists, filled by DebugManager.</summary>
public class DebugPanel : MonoBehaviour
{
    public Text Title;
    public List<Text> TextList = new List<Text>();
    public Text textPre;
    public Transform textParent;
    public string[] menuInfo;
    public MiniGamesDebugList[] MiniGames;
}
