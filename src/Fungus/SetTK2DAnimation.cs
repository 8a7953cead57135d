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
        /// Plays clip clipID of library (of the animator's own library when none is set), then
        /// continues the block.
        /// </summary>
        public override void OnEnter()
        {
            if (library != null)
            {
                SpriteToAnimate.Library = library;
            }
            SpriteToAnimate.Play(SpriteToAnimate.Library.GetClipByIndex(clipID));
            Continue();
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
