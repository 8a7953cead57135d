/*
 * Flowchart singleton built from the GlobalVariable prefab in Resources and kept across scene
 * loads. GetFlowchart creates it on demand only in play mode. In the editor it returns whatever
 * instance exists, possibly null.
 */
using UnityEngine;
using Fungus;

public class GlobalVariable : Flowchart
{
    public const string GLOBAL_VARIABLE_PATH = "Assets/Resources/GlobalVariable.prefab";
    public const string GLOBAL_VARIABLE_RESOURCE_PATH = "GlobalVariable";

    private static bool instantatiated = false;
    private static GlobalVariable instance;

    /// <summary>
    /// Never creates the instance, so it is null until InitInstance or a play-mode GetFlowchart has
    /// run.
    /// </summary>
    public static GlobalVariable Instance
    {
        get
        {
            return instance;
        }
    }

    public static void InitInstance()
    {
        if (!instantatiated)
        {
            print("Instantiating global variable");
            instantatiated = true;
            instance = Instantiate(Resources.Load<GameObject>(GLOBAL_VARIABLE_RESOURCE_PATH)).GetComponent<GlobalVariable>();
        }
    }

    private Flowchart flowchart;

    public static Flowchart GetFlowchart()
    {
        if (Application.isPlaying)
        {
            if (!instantatiated)
            {
                InitInstance();
            }
            return instance;
        }
        else
            return instance;
    }

    protected override void Awake()
    {
        name = "GlobalVariable";

        DontDestroyOnLoad(this);
        base.Awake();
    }
}
