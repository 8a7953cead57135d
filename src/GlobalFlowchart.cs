/*
 * Scene-persistent Fungus flowchart, used as a lazily created singleton for global variables and a
 * capped dialog log. GetFlowchart instantiates the GlobalFlowchart prefab from Resources on first
 * use. Its Awake then adds one variable component for every VariableScriptableObject asset under
 * Resources/GlobalVariable/ and registers it with the flowchart. Commands elsewhere read and write
 * those variables through the returned flowchart, such as the weather level.
 */
using UnityEngine;

public class GlobalFlowchart : Fungus.Flowchart {

    public const string GLOBAL_VARIABLE_PATH = "Assets/_ASFTU/Resources/GlobalVariable.prefab";
	public const string GLOBAL_VARIABLE_RESOURCE_PATH = "GlobalFlowchart";
	public const string GLOBAL_VARIABLE_FLOWCHART_NAME = "GlobalFlowchart";
	public const string GLOBAL_VARIABLE_RESOURCE_FOLDER_PATH = "GlobalVariable/";
	public const string GLOBAL_VARIABLE_ASSET_FOLDER_PATH = "Assets/_ASFTU/Resources/GlobalVariable/";

    /// <summary>
    /// Set before Instantiate, so a GetFlowchart call made during the prefab's own Awake gets null
    /// instead of creating a second copy.
    /// </summary>
    private static bool instantatiated = false;
    private static GlobalFlowchart instance;

    public static void InitInstance()
    {
        if (!instantatiated)
        {
            instantatiated = true;
            instance = Instantiate(Resources.Load<GameObject>(GLOBAL_VARIABLE_RESOURCE_PATH)).GetComponent<GlobalFlowchart>();
        }
    }

    public static GlobalFlowchart GetFlowchart()
    {
        if (!instantatiated)
        {
            InitInstance();
        }
        return instance;
    }

    protected override void Awake()
    {
        name = gameObject.name = GLOBAL_VARIABLE_FLOWCHART_NAME;

        DontDestroyOnLoad(this);
        base.Awake();

		// Each asset's type names the Fungus Variable subclass to add, and InitComponent fills the
		// new component. A type that is not a Variable makes the cast throw.
		VariableScriptableObject[] varSOs = Resources.LoadAll<VariableScriptableObject>(GLOBAL_VARIABLE_RESOURCE_FOLDER_PATH);
		VariableScriptableObject varSO;
		Fungus.Variable var;

		for (int i = 0; i < varSOs.Length; i++)
		{
			varSO = varSOs[i];
			var = (Fungus.Variable) gameObject.AddComponent(varSO.type);
			varSO.InitComponent(var);

			// Adding each component to variables lets the flowchart's name-based lookups find it.
			variables.Add(var);
		}
    }

    public override void Reset(bool resetCommands, bool resetVariables)
    {
        base.Reset(resetCommands, resetVariables);

        // The dialog log is cleared on every reset, whichever flags are passed.
        logDialogList = new System.Collections.Generic.List<LogDialogData>();
    }

    public System.Collections.Generic.List<LogDialogData> logDialogList = new System.Collections.Generic.List<LogDialogData>();
    /// <summary>
    /// Appends and then drops the oldest entry, so the count stays at the limit once reached. With
    /// a limit of 3, a fourth entry removes the first.
    /// </summary>
    public void AddLogDialog(string dialogId,string characterNameId)
    {
        logDialogList.Add(new LogDialogData(dialogId, characterNameId));
        if (logDialogList.Count > AsftuStatic.LOG_DIALOG_LIMIT)
        {
            logDialogList.RemoveAt(0);
        }
    }
}
