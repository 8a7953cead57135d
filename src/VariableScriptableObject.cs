/*
 * Base for assets that each describe one global Fungus variable. GlobalFlowchart adds a component
 * of the asset's type and calls InitComponent to fill it. The attribute carries the allowed
 * variable types and an optional name prefix for an inspector property drawer.
 */
using System;
using UnityEngine;

public class VariableScriptableObjectPropertyAttribute : UnityEngine.PropertyAttribute
{
    public System.Type[] VariableTypes { get; set; }
    public string FilterPrefix = "";

    public VariableScriptableObjectPropertyAttribute(params System.Type[] variableTypes)
    {
        VariableTypes = variableTypes;
    }

    public VariableScriptableObjectPropertyAttribute(string filterPrefix, params System.Type[] variableTypes)
    {
        FilterPrefix = filterPrefix;
        VariableTypes = variableTypes;
    }
}

public abstract class VariableScriptableObject : ScriptableObject
{
    /// <summary>
    /// Unity does not serialize System.Type, so each subclass constructor sets this again whenever
    /// the asset is created or loaded.
    /// </summary>
    [SerializeField]
    public System.Type type;
    [HideInInspector]
    [SerializeField]
    private string key;

	public abstract void InitComponent (Fungus.Variable var);

	public string Key
    {
        get
        {
            return key;
        }
        set
        {
            key = value;
        }
    }
}
