using System.Collections;
using UnityEngine;

namespace Fungus
{
    /// <summary>
    /// Command that plays the selected clip on the Animator of the chosen object, then waits
    /// duration seconds. Its summary is empty.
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
       
        public override void OnEnter()
        {
            if (selectedAnimation >= 0 && selectedAnimation < clips.Length)
                animator.GetComponent<Animator>().Play(clips[selectedAnimation].name);
            StartCoroutine(Waiting());
        }

        IEnumerator Waiting()
        {
            yield return new WaitForSeconds(duration);
            Continue();
        }

        public override string GetSummary()
        {
            return "";
            
        }
    }
}
