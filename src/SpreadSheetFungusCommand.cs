using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// A single spreadsheet row: a key plus arguments indexed by column.
/// </summary>
[Serializable]
public class SpreadSheetFungusCommand
{
    public string key;
    public Dictionary<int, string> args = new Dictionary<int, string>();

    /// <summary>
    /// A missing column returns an empty string, never null; a null value that is stored is
    /// returned as null.
    /// </summary>
    public string GetArg(int index, bool trimAndLower = false)
    {
        string arg = "";

        if (args.ContainsKey(index))
        {
            arg = args[index];
            if (trimAndLower && arg != null)
            {
                arg = arg.Trim().ToLower();
            }
        }

        return arg;
    }

    /// <summary>
    /// An empty or unparsable value gives 0; the sheet writes decimals with a dot.
    /// </summary>
    public float GetArgAsFloat(int index)
    {
        float.TryParse(GetArg(index), NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out float value);

        return value;
    }

    /// <summary>
    /// Only "true", ignoring case and surrounding spaces, counts as true; any other text present,
    /// or a stored null, gives false, and the default applies only when the column is missing.
    /// </summary>
    public bool GetArgAsBool(int index, bool defaultValue = true)
    {
        string boolText;
        if (args.ContainsKey(index))
        {
            boolText = args[index];
            boolText = boolText?.Trim().ToLower();
            UnityEngine.Debug.Log(boolText);
            return boolText == "true";
        }
        return defaultValue;
    }
}
