// Stand-in for Fungus: a command, one step of a block. A component on the flowchart's object;
// the block calls OnEnter, and the command calls Continue when it is done so the block moves on
// to the next one. GetDescription is the game's own addition to this library.
using UnityEngine;

namespace Fungus
{
    public abstract class Command : MonoBehaviour
    {
        /// <summary>Unique within the flowchart; given by the flowchart when left at -1.</summary>
        public int itemId = -1;

        /// <summary>The block this command belongs to (set by the block).</summary>
        public virtual Block ParentBlock { get; set; }

        public virtual Flowchart GetFlowchart()
        {
            Flowchart flowchart = GetComponentInParent<Flowchart>();
            if (flowchart == null && ParentBlock != null) flowchart = ParentBlock.GetFlowchart();
            return flowchart;
        }

        /// <summary>Runs the command. A command that does nothing else goes straight on.</summary>
        public virtual void OnEnter() => Continue();

        /// <summary>Done: the block runs the next command, or ends after the last one. Ignored
        /// when this command is not the one its block is running.</summary>
        public virtual void Continue()
        {
            if (ParentBlock != null) ParentBlock.CommandDone(this);
        }

        /// <summary>Called by Flowchart.Reset(resetCommands: true).</summary>
        public virtual void OnReset() { }

        public virtual string GetSummary() => "";

        public virtual Color GetButtonColor() => Color.white;

        /// <summary>The game's own addition: a short text about the command (the speaker, for the
        /// game's say commands).</summary>
        public virtual string GetDescription() => "";
    }
}
