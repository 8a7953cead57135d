/*
 * Editor-side localization table. The list of language codes and each text's valueList stay
 * index-aligned, one string per language in code order. AddLanguage keeps them aligned by
 * appending an empty string to every existing text.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class LocalizationEditorData {
	public List<string> languageCodeList;
	public List<LocalizationText> texts;

    public LocalizationEditorData(List<string> languageCodeList){
        // Kept as the same list object, so AddLanguage also changes the list the caller passed in.
        this.languageCodeList = languageCodeList;
        texts = new List<LocalizationText>();
	}

    public void AddLanguage(string lang){
        languageCodeList.Add(lang);

        int textCount = texts.Count;
        for (int i = 0; i < textCount; i++)
        {
            texts[i].valueList.Add("");
        }
    }

	public LocalizationText AddText(string key, string desc = "", string baseText = ""){
        LocalizationText newText = new LocalizationText();
		newText.key = key;
		newText.desc = desc;
        // Creates one null slot per language. Slot 0 gets baseText, so at least one language must
        // exist or the assignment throws.
        newText.valueList = new List<string>(new string[languageCodeList.Count]);
		newText.valueList[0] = baseText;

        texts.Add(newText);

		return newText;
	}
}

[System.Serializable]
public class LocalizationText{
	public string key;
	public string desc;
	public List<string> valueList;
}
