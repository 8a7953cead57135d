/*
 * Parses sheet text into an enum, and returns the default unless the exact-case name is defined.
 */
using System;

public static class SpreadSheetFungusCommandConverterUtility
{
    public static T ParseEnum<T>(string value, T defaultValue) where T : struct, IConvertible
    {
        if (Enum.IsDefined(typeof(T), value))
        {
            return (T)Enum.Parse(typeof(T), value, true);
        }

        return defaultValue;
    }
}
