/*
 * String form of the variable asset, setting type to Fungus's StringVariable.
 */
using UnityEngine;
using Fungus;

[VariableInfo("", "String")]
public class VariableStringScriptableObject : VariableBaseScriptableObject<string> {
	public VariableStringScriptableObject () {
		type = typeof(StringVariable);
	}
}
