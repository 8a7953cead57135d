/*
 * Maps each button-legend KeyCode to an icon for each platform. The library's buttonList is
 * indexed by the KeyCode value and labeled with the enum names in the inspector, so its order must
 * follow the enum. GetIcon looks up that entry and returns the sprite for AsftuStatic's current
 * platform, falling back to the PC sprite.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ButtonLegendData
{
    public Sprite pc;
    public Sprite playstation;
    public Sprite xbox;
    public Sprite nintendoSwitch;
}

[CreateAssetMenu(fileName = "ButtonLegendLibrary", menuName = "ButtonLegendLibrary", order = 51)]
public class ButtonLegendLibrary : ScriptableObject
{
    [LabeledArray(typeof(ButtonLegendManager.KeyCode))]
    public List<ButtonLegendData> buttonList;
}

public static class ButtonLegendManager
{
    public enum KeyCode
    {
        Confirm,
        Cancel,
        Arrow,
        ArrowUpDown,
        ArrowLeftRight,
        L,
        R
    }

    private static ButtonLegendLibrary library;

    /// <summary>
    /// Must run before GetIcon, which reads the stored library.
    /// </summary>
    public static void Init(ButtonLegendLibrary library)
    {
        ButtonLegendManager.library = library;
    }

    public static Sprite GetIcon(KeyCode keyCode)
    {
        ButtonLegendData buttonData = library.buttonList[(int)keyCode];

        switch (AsftuStatic.GetCurrentPlatform())
        {
            case AsftuStatic.Platform.Pc:
                return buttonData.pc;
            case AsftuStatic.Platform.Playstation:
                return buttonData.playstation;
            case AsftuStatic.Platform.Xbox:
                return buttonData.xbox;
            case AsftuStatic.Platform.NintendoSwitch:
                return buttonData.nintendoSwitch;

        }

        return buttonData.pc;
    }
}
