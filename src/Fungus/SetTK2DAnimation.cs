using tk2dRuntime.TileMap;
using UnityEngine;

namespace Fungus
{
    [CommandInfo(category:  "Animation",
        commandName: "Set TK2D Animation",
        shortDescription: "Set animation for tk2d sprite object",
        Priority =0)]
    public class SetTK2DAnimation : Command
    {
        public tk2dSpriteAnimator SpriteToAnimate;
        [SerializeField] protected tk2dSpriteAnimation library;
        [SerializeField] int clipID = 0;
        
        /// <summary>
        /// Plays the animator's default clip; library and clipID go unused, and Continue is never
        /// called, so the block waits here.
        /// </summary>
        public override void OnEnter()
        {
            SpriteToAnimate.Play();
        }

        public override string GetSummary()
        {
            return "";
        }
        public override Color GetButtonColor()
        {
            return Color.magenta;
        }
    }

   
}
