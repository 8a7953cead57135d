/*
 * Generic asset holding a value that InitComponent copies into a Fungus variable as both its value
 * and its start value, along with this asset's Key and public scope.
 */
using UnityEngine;
using Fungus;

public abstract class VariableBaseScriptableObject<T> : VariableScriptableObject{
	[SerializeField] T value;
	protected T Value{ get{ return value;}}
	
	public override void InitComponent(Variable var)
	{
		// The cast throws unless var is a VariableBase of the same T.
		VariableBase<T> variable = (VariableBase<T>)var;
		variable.Value = Value;
		variable.StartValue = Value;
		variable.Key = Key;
		variable.Scope = VariableScope.Public;
	}
}
