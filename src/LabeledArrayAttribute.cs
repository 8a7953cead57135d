/*
 * Attaches element labels to a list field, either given directly or taken from an enum's member
 * names.
 */
using System;
using UnityEngine;

public class LabeledArrayAttribute : PropertyAttribute
{
    public readonly string[] names;

    public LabeledArrayAttribute(string[] names)
    {
        this.names = names;
    }

    public LabeledArrayAttribute(Type enumType)
    {
        this.names = Enum.GetNames(enumType);
    }
}
