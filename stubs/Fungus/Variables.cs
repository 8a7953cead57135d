// Stand-in for Fungus: flowchart variables. Each is a component on the flowchart's object with
// a key, a scope and a value; Reset puts the value back to the one it started with.
using System;
using System.Globalization;
using UnityEngine;

namespace Fungus
{
    public enum VariableScope { Private, Public, Global }

    public abstract class Variable : MonoBehaviour
    {
        [SerializeField] protected VariableScope scope;
        [SerializeField] protected string key = "";

        public virtual VariableScope Scope { get => scope; set => scope = value; }
        public virtual string Key { get => key; set => key = value; }

        /// <summary>Puts the value back to the start value.</summary>
        public abstract void OnReset();

        /// <summary>The value as text, culture-invariant (used by {$Key} and by save data).</summary>
        public abstract override string ToString();

        /// <summary>Reads a value written by ToString.</summary>
        public abstract void SetValueFromString(string text);
    }

    public abstract class VariableBase<T> : Variable
    {
        [SerializeField] protected T value;
        protected T startValue;
        bool hasStartValue;

        public virtual T Value { get => value; set => this.value = value; }

        public virtual T StartValue
        {
            get => startValue;
            set
            {
                startValue = value;
                hasStartValue = true;
            }
        }

        /// <summary>The value the variable is created with is its start value, unless set.</summary>
        protected virtual void Awake()
        {
            if (!hasStartValue) StartValue = value;
        }

        public override void OnReset() => Value = StartValue;

        public override string ToString() => Convert.ToString(Value, CultureInfo.InvariantCulture) ?? "";

        public override void SetValueFromString(string text)
            => Value = (T)Convert.ChangeType(text, typeof(T), CultureInfo.InvariantCulture);
    }

    [VariableInfo("", "Boolean")]
    public class BooleanVariable : VariableBase<bool> { }

    [VariableInfo("", "Integer")]
    public class IntegerVariable : VariableBase<int> { }

    [VariableInfo("", "Float")]
    public class FloatVariable : VariableBase<float> { }

    [VariableInfo("", "String")]
    public class StringVariable : VariableBase<string>
    {
        public override string ToString() => Value ?? "";
        public override void SetValueFromString(string text) => Value = text ?? "";
    }
}
