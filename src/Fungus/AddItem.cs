using UnityEngine;

namespace Fungus
{
	[CommandInfo("", 
                 "AddItem", 
                 "AddItem")]
	public class AddItem : Command
    {

        public InteractionItemObject item;

		/// <summary>
		/// Puts the item in the held items, then continues the block immediately.
		/// </summary>
		public override void OnEnter()
        {
            InventoryManager.AddItem(item);
            Continue();
        }
	}

}
