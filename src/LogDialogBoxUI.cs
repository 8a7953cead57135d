/*
 * Renders one logged dialog entry into a name label and a text label, and shows or hides the box.
 * Show looks up the localized line and splits it into its parts. It then fills in a missing
 * speaker name and applies custom tag replacements and flowchart variable substitution. Finally it
 * rebuilds the text from parsed tokens, keeping only words and bold/italic markers as rich-text
 * tags.
 */
using Fungus;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class LogDialogBoxUI : MonoBehaviour
{
    public TextMeshProUGUI nameText;
    public TextMeshProUGUI dialogText;

    public void Show(LogDialogData logDialog)
    {
        // Localize
        var localizedText = LocalizationManager.GetFungusLocalizedValue(logDialog.scene, logDialog.dID);

        // Split the speaker name, audio name, and dialog text.
        string speakerName, audioName, dialogStr;
        // Three parts are read as speaker#audio#text and two parts as audio#text. Any other count,
        // including more than three, keeps the whole localized string as the dialog text.
        string[] s = localizedText.Split('#');
        if (s.Length == 3)
        {
            speakerName = s[0];
            audioName = s[1];
            dialogStr = s[2];
        }
        else if (s.Length == 2)
        {
            speakerName = "";
            audioName = s[0];
            dialogStr = s[1];
        }
        else
        {
            speakerName = "";
            audioName = "";
            dialogStr = localizedText;
        }

        // An empty speaker is looked up by the character ID, and stays empty when cID is empty. A
        // speaker taken from the line only gets variable substitution, not localization.
        if (speakerName == "")
        {
            // Override the speaker name if it's empty.
            if (logDialog.cID != "")
            {
                speakerName = LocalizationManager.GetFungusLocalizedValue(logDialog.scene, logDialog.cID);
            }
        }
        else
        {
            speakerName = GlobalFlowchart.GetFlowchart().SubstituteVariables(speakerName);
        }

        // Custom Tags

        var customTags = CustomTag.activeCustomTags;
        // Tags are replaced before variable substitution, so text inserted by variables is not
        // tag-replaced. End symbols are replaced only when both the symbol and its replacement are
        // non-empty.
        for (int j = 0; j < customTags.Count; ++j)
        {
            var ct = customTags[j];

            // Replace custom tag start symbols
            dialogStr = dialogStr.Replace(ct.TagStartSymbol,
                ct.ReplaceTagStartWith);

            // Replace custom tag end symbols
            if (ct.TagEndSymbol != "" &&
                ct.ReplaceTagEndWith != "")
            {
                dialogStr = dialogStr.Replace(ct.TagEndSymbol, ct.ReplaceTagEndWith);
            }
        }



        dialogStr = GlobalFlowchart.GetFlowchart().SubstituteVariables(dialogStr);

        // Text Tags
        var textTags = TextTagParser.Tokenize(dialogStr);

        // Token types other than words, bold and italic are dropped. For example, tokens Words
        // "Hi", BoldStart, Words "you" and BoldEnd give "Hi<b>you</b>".
        dialogStr = "";
        var count = textTags.Count;
        for (int j = 0; j < count; ++j) // Cache them into one String out with </b>-like tags.
        {
            var _tt = textTags[j];

            switch (_tt.type)
            {
                case TokenType.Words:
                    dialogStr += _tt.paramList[0];
                    break;

                case TokenType.BoldStart:
                    dialogStr += "<b>";
                    break;

                case TokenType.BoldEnd:
                    dialogStr += "</b>";
                    break;

                case TokenType.ItalicStart:
                    dialogStr += "<i>";
                    break;

                case TokenType.ItalicEnd:
                    dialogStr += "</i>";
                    break;
            }
        }

        // An empty speaker hides the whole name label rather than showing blank text.
        if (speakerName == "")
        {
            nameText.gameObject.SetActive(false);
        }
        else
        {
            nameText.gameObject.SetActive(true);
            nameText.text = speakerName;
        }
        dialogText.text = dialogStr;

        // Active
        this.gameObject.SetActive(true);
    }

    public void Hide()
    {
        this.gameObject.SetActive(false);
    }
}
