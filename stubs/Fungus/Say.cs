// Stand-in for Fungus: the Say command. Shows its text (custom tags replaced, {$Key} variables
// filled in) through the active SayDialog and goes on when the line is done.
using UnityEngine;

namespace Fungus
{
    [CommandInfo("Narrative", "Say", "Writes text in a dialog box.")]
    public class Say : Command
    {
        [TextArea(5, 10)] public string storyText = "";
        /// <summary>Always shown, or only showCount times.</summary>
        public bool showAlways = true;
        public int showCount = 1;
        /// <summary>Adds to the text already shown instead of clearing it.</summary>
        public bool extendPrevious;
        public bool fadeWhenDone = true;
        public bool waitForClick = true;
        public AudioClip voiceOverClip;

        /// <summary>How often this line has been shown since the last reset.</summary>
        protected int executionCount;

        public override void OnEnter()
        {
            if (!showAlways && executionCount >= showCount)
            {
                Continue();
                return;
            }
            executionCount++;
            SayDialog sayDialog = SayDialog.GetSayDialog();
            if (sayDialog == null)
            {
                Continue();
                return;
            }
            sayDialog.SetActive(true);
            string text = storyText;
            foreach (CustomTag ct in CustomTag.activeCustomTags)
            {
                text = text.Replace(ct.TagStartSymbol, ct.ReplaceTagStartWith);
                if (ct.TagEndSymbol != "" && ct.ReplaceTagEndWith != "") text = text.Replace(ct.TagEndSymbol, ct.ReplaceTagEndWith);
            }
            sayDialog.Say(GetFlowchart().SubstituteVariables(text), !extendPrevious, waitForClick, fadeWhenDone, true, false, voiceOverClip, Continue);
        }

        public override void OnReset() => executionCount = 0;

        public override string GetSummary() => "\"" + storyText + "\"";

        /// <summary>The line's ID in the language source: "SAY." and the command's item ID.</summary>
        public virtual string GetStringId() => "SAY." + itemId;
    }
}
