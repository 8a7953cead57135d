using UnityEngine;

namespace Fungus
{
	[CommandInfo("", 
                 "RemoveItem", 
                 "RemoveItem")]
	public class RemoveItem : Command
    {

        public InteractionItemObject item;

		/// <summary>
		/// Takes the item from the held items, then continues the block immediately.
		/// </summary>
		public override void OnEnter()
        {
            InventoryManager.RemoveItem(item);
            Continue();
        }
	}

}
