using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Holds the spacedive flower prefab the NPCs use and loads the spacedive scene of an NPC.
/// </summary>
public class SpacediveManager : MonoBehaviour
{
    public static SpacediveManager Instance;
    public GameObject spaceDiveFlowerTargetPrefab;
    public NPCController targetNPC;

    void Awake()
    {
        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void StartSpacedive(NPCController npc, string scene, LoadSceneMode mode)
    {
        targetNPC = npc;
        Debug.Log("StartSpacedive " + (npc != null ? npc.name : "") + " " + scene);
        if (npc != null) npc.spacediveFlower.Bloom();
        SceneManager.LoadScene(scene, mode);
    }
}
