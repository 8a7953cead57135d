/*
 * Opens the player's interaction menu with this object's option list on a key press, with cancel
 * enabled and no offset.
 */
using System.Collections.Generic;
using UnityEngine;

namespace com.alvaren.asftu
{
    public class InteractableObject_OpenInteractionMenu : InteractableObject
    {
        public List<InteractionOptionType> interactionOptionList;

        public override InteractionTriggerType TriggerType => InteractionTriggerType.Key;

        public override void Interact()
        {
            PlayerController.instance.OpenInteractionMenu(this, interactionOptionList, true, Vector2.zero);
        }
    }
}
