/*
 * Reports whether the drawing can be shown by reading the global flowchart boolean named by
 * varSO's key.
 */
using UnityEngine;

public class BookMenuDrawing : MonoBehaviour
{
    [VariableScriptableObjectProperty("item", typeof(VariableBoolScriptableObject) )]
    [SerializeField] public VariableScriptableObject varSO;

    public bool CheckIfCanShow()
    {
        return GlobalFlowchart.GetFlowchart().GetBooleanVariable(varSO.Key);
    }
}
