/*
 * Global integer variable asset that adds a Fungus IntegerVariable component.
 */
using Fungus;

[VariableInfoAttribute("", "Integer")]
public class VariableIntScriptableObject : VariableBaseScriptableObject<int>
{
    public VariableIntScriptableObject()
    {
        type = typeof(IntegerVariable);
    }
}
