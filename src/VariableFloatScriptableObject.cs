/*
 * Global float variable asset that adds a Fungus FloatVariable component.
 */
using Fungus;

[VariableInfoAttribute("", "Float")]
public class VariableFloatScriptableObject : VariableBaseScriptableObject<float>
{
    public VariableFloatScriptableObject()
    {
        type = typeof(FloatVariable);
    }
}
