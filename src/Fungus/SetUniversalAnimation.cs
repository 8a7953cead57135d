using UnityEngine;

namespace Fungus
{
    /// <summary>
    /// Command whose OnEnter does nothing and whose summary is empty.
    /// </summary>
    [CommandInfo(category:  "Animation",
        commandName: "Animate Animator",
        shortDescription: "Search for Animator and play its animation clips",
        Priority =0)]
    public class SetUniversalAnimation : Command
    {
        public AnimatorData animator;
        [HideInInspector] public AnimationClip[] clips;
        public int selectedAnimation;
        [SerializeField] private float duration;
       
        /// <summary>
        /// No Continue is called, so a block running this command does not move on.
        /// </summary>
        public override void OnEnter()
        {
        }

        public override string GetSummary()
        {
            var summary = "";
            return summary;
            
        }
    }
}
