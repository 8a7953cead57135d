/*
 * Asset pairing language codes with named font sets. GetLanguageIndex returns the position of the
 * first entry with a matching code, or -1. GetFontData returns the font set with a matching name
 * and otherwise falls back to the first set, so fontDataList needs at least one entry.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "LocalizationManagerLibrary", menuName = "LocalizationManagerLibrary", order = 51)]
public class LocalizationManagerLibrary : ScriptableObject {
    [SerializeField] List<LocalizationLanguageData> languageDataList;
    [SerializeField] LocalizationFontData[] fontDataList;

    public int GetLanguageIndex(string language){
        for (int i = 0; i < languageDataList.Count; i++){
            if (languageDataList[i].code == language){
                return i;
            }
        }

        return -1;
    }

    public LocalizationFontData GetFontData(string fontName){
        Debug.Log("fontName " + fontName);

        for (int i = 0; i < fontDataList.Length; i++)
        {
            if (fontDataList[i].name == fontName)
            {
                return fontDataList[i];
            }
        }

        return fontDataList[0];
    }
}
