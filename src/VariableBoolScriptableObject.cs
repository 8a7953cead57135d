/*
 * Global bool variable asset that adds a Fungus BooleanVariable component.
 */
using Fungus;

[VariableInfoAttribute("", "Bool")]
public class VariableBoolScriptableObject : VariableBaseScriptableObject<bool>
{
    public VariableBoolScriptableObject()
    {
        type = typeof(BooleanVariable);
    }
}
