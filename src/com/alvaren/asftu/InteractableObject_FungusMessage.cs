/*
 * Broadcasts its configured Fungus message on interaction; the trigger type is chosen per instance
 * in the inspector.
 */
using Fungus;
using UnityEngine;

namespace com.alvaren.asftu
{
    public class InteractableObject_FungusMessage : InteractableObject
    {

        public InteractionTriggerType type;

        public override InteractionTriggerType TriggerType => type;

        public override void Interact()
        {
            Flowchart.BroadcastFungusMessage(fungusMessage);
        }
    }
}
