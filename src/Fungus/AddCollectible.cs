/*
 * Fungus command that passes its collectibleItem to CollectibleManager.AddCollectible, then
 * continues the block at once.
 */
using UnityEngine;

namespace Fungus
{
	[CommandInfo("", 
                 "AddCollectible", 
                 "AddCollectible")]
	public class AddCollectible : Command
    {

        public CollectibleItem collectibleItem;

		public override void OnEnter()
        {
            CollectibleManager.AddCollectible(collectibleItem);
            Continue();
        }
	}

}
