/*
 * Provides a debug overlay with one instance and a panel prefab that is created hidden. Each menu
 * view sets the title, hides every text entry, then shows one entry per label: the menu items,
 * Fungus flowchart blocks sorted by name, or minigame titles. Text objects are reused, and more
 * are created only when a list is longer than before. The cursor wraps around the visible entries
 * and marks the chosen one in yellow.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Fungus;

public class DebugManager : MonoBehaviour
{
    public static DebugManager instance;

    DebugPanel panel;
    [SerializeField] GameObject debugPanelPre;
    GameObject debugPanel;
    /// <summary>
    /// The cursor index over the visible entries; selectedDebugMax holds the number of those
    /// entries.
    /// </summary>
    int selectedDebug;
    int selectedDebugMax;
    DebugMenuState currentMenu;
    public bool isDebugging;

    enum DebugMenuState
    {
        Menu,
        StoryChapter,
        StoryEvent,
        Minigame
    }

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
        DontDestroyOnLoad(gameObject);
        Setup();

    }

    private void Setup()
    {
        print("Setup");
        
        // The panel is created once, when the manager is set up, and stays hidden until ShowDebug.
        debugPanel = Instantiate(debugPanelPre);
        debugPanel.SetActive(false);
        panel = debugPanel.GetComponent<DebugPanel>();
    }

    void Update()
    {
    }

    void SetupSubText(int maxText)
    {
        // Hiding every entry first means that entries left over from a longer earlier list do not
        // remain visible.
        foreach (Text text in panel.TextList)
        {
            text.gameObject.SetActive(false);
        }
        selectedDebugMax = maxText;
    }

    void ShowSubText(int index, string label)
    {
        Text textObject;
        // Indices arrive in order 0, 1, 2 and so on, so an index one past the end gets a new Text
        // appended at exactly that position.
        if (!(panel.TextList.Count > index))
        {
            textObject = Instantiate(panel.textPre, panel.textParent);
            panel.TextList.Add(textObject);
        }
        else
        {
            textObject = panel.TextList[index];
        }

        textObject.gameObject.SetActive(true);
        textObject.text = label;
    }

    void ShowMenu()
    {
        panel.Title.text = "SELECT MENU";
        currentMenu = DebugMenuState.Menu;

        SetupSubText(panel.menuInfo.Length);

        for (int i = 0; i < panel.menuInfo.Length; i++)
        {
            ShowSubText(i, panel.menuInfo[i]);
        }

        selectedDebug = 0;
        HighlightMenu();
    }

    void ShowStory()
    {
        panel.Title.text = "Select Chapter";
        currentMenu = DebugMenuState.StoryChapter;

        // init block
        List<Block> blockList = new List<Block>(GlobalFlowchart.GetFlowchart().GetComponents<Block>());
        // Blocks are sorted alphabetically by name, so the list order does not depend on component
        // order.
        blockList.Sort((x, y) => x.BlockName.CompareTo(y.BlockName));
        SetupSubText(blockList.Count);

        for (int i = 0; i < blockList.Count; i++)
        {
            ShowSubText(i, blockList[i].BlockName);
        }
    }
    
    void ShowMinigame()
    {
        panel.Title.text = "Select Minigames";
        currentMenu = DebugMenuState.Minigame;

        SetupSubText(panel.MiniGames.Length);

        for (int i = 0; i < panel.MiniGames.Length; i++)
        {
            ShowSubText(i, panel.MiniGames[i].title);
        }
    }
    

    void MoveCursor(bool up)
    {
        // Resetting the input axes clears input for the rest of the frame, so one press is not
        // read twice.
        Input.ResetInputAxes();

        selectedDebug += up ? -1 : 1;
        // The cursor wraps: with 4 entries, moving down from 3 gives 0, and moving up from 0 gives
        // 3.
        if (selectedDebug >= selectedDebugMax) { selectedDebug = 0; }
        if (selectedDebug < 0) { selectedDebug = selectedDebugMax - 1; }

        HighlightMenu();

    }

    void HighlightMenu()
    {
        // Every entry is reset to white so that only the selected one is yellow.
        foreach (Text text in panel.TextList)
        {
            text.color = Color.white;
        }

        panel.TextList[selectedDebug].color = Color.yellow;
    }

    void ShowDebug()
    {
        debugPanel.SetActive(true);
        isDebugging = true;
        currentMenu = DebugMenuState.Menu;

        ShowMenu();
    }

    void CloseDebug()
    {
        // The panel is hidden and the flag is cleared; the entries are kept for reuse.
        debugPanel.SetActive(false);
        isDebugging = false;
    }

}
