/*
 * Holds the interactable object the player is next to and triggers it when the interact input is
 * pressed. Other code sets the target with setInteract and drops it with clearInteract, which also
 * hides both balloon icons.
 */
using UnityEngine;

namespace com.alvaren.asftu
{
    public class CharacterInteract : MonoBehaviour
    {
        private InteractableObject toInteract;
        public InteractableObject ToInteract { get => toInteract; }

        public GameObject interactiveBalloon;
        public GameObject signBalloon;
        public bool isInteracting = false;

        private void Update()
        {
            // Interaction input is skipped while debugging, but the balloon scaling below still
            // runs every frame.
            if (!DebugManager.instance.isDebugging)
            {
                InteractButtonDown();
            }
            // Both balloons take the character's local scale each frame.
            signBalloon.transform.localScale = this.transform.localScale;
            interactiveBalloon.transform.localScale = this.transform.localScale;
        }

        public void InteractButtonDown()
        {
            // All four checks must pass: the game is not paused, interact was pressed this frame,
            // and the player is controllable and ready. Even then, nothing happens without a
            // target.
            if (!AsftuStatic.NeedToPauseGame && InputManager.instance.spacejoy.InteractMove.WasPressed
                && PlayerController.instance.isControllable && PlayerController.instance.IsReadyToInteract)
            {
                if (toInteract != null)
                {
                    print("Interacted");
                    toInteract.Interact();
                }
            }
        }

        /// <summary>
        /// This does not reset isInteracting.
        /// </summary>
        public void clearInteract()
        {
            toInteract = null;
            HideIcon();
        }

        public void HideIcon()
        {
            interactiveBalloon.SetActive(false);
            signBalloon.SetActive(false);
        }

        public void setInteract(InteractableObject theObject)
        {
            toInteract = theObject;
        }

        public void SetInteracting(bool isInteracting)
        {
            this.isInteracting = isInteracting;
        }
    }
}
