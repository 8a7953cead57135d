/*
 * Base behaviour for world objects the player can use through a 2D trigger. Entering the trigger
 * with a Player-tagged collider sets a flag, and from then on Update checks the shared
 * PlayerController every frame. Collision-triggered objects call Interact directly; key-triggered
 * ones register themselves as the player's interaction target and show a balloon. Leaving the
 * trigger or disabling the object clears the flag, and clears the player's target only if it is
 * this object. Subclasses supply Interact, the trigger type and, if they need one, a different
 * icon.
 */
using UnityEngine;

namespace com.alvaren.asftu
{
    [RequireComponent(typeof(BoxCollider2D))]
    public abstract class InteractableObject : MonoBehaviour
    {
        protected enum InputDirection
        {
            Both,
            Left,
            Right
        }

        public enum InteractionTriggerType
        {
            Collission,
            Key
        }

        [SerializeField]
        protected string fungusMessage;

        [SerializeField]
        public bool haveInteractPosition = false;
        [SerializeField]
        protected bool interactPositionIsRelative = true;
        [SerializeField]
        protected Vector2 interactPosition;

        [SerializeField]
        protected Vector2 signPosition;

        [SerializeField]
        private bool active = true;

        [SerializeField]
        protected InputDirection receiveInputFromDirection = InputDirection.Both;

        public bool canBeFlipped;

        public SpriteRenderer spriteRenderer;

        /// <summary>
        /// Set on trigger entry with the player and cleared only through ClearInteract; Update does
        /// its per-frame checks only while this is true.
        /// </summary>
        private bool isCollideWithPlayer;

        public virtual InteractionTriggerType TriggerType => InteractionTriggerType.Collission;
        public string FungusMessage => fungusMessage;

        public bool Active
        {
            get
            {
                return active;
            }
            set
            {
                active = value;
            }
        }

        /// <summary>
        /// Relative offsets have x mirrored when the sprite is flipped and are then added to the
        /// object's position. Example: offset (1, 0) with flipX true and the object at (5, 2) gives
        /// (4, 2). Absolute positions are returned as stored.
        /// </summary>
        public Vector2 GetInteractPosition()
        {
            if (interactPositionIsRelative)
            {
                return new Vector2(spriteRenderer.flipX ? -interactPosition.x : interactPosition.x, interactPosition.y) + (Vector2)transform.position;
            }
            else
            {
                return interactPosition;
            }
        }

        public void OnTriggerEnter2D(Collider2D collision)
        {
            if (active)
            {
                CheckIfCouldInteract(collision);
            }
        }

        public void Update()
        {
            if(active && isCollideWithPlayer)
            {
                UpdateCollideWithPlayer();
            }
        }

        protected virtual void CheckIfCouldInteract(Collider2D collision)
        {
            if (collision.CompareTag("Player"))
            {
                isCollideWithPlayer = true;
            }
        }
        private void UpdateCollideWithPlayer()
        {
            var Player = PlayerController.instance;

            if (Player.IsReadyToInteract)
            {
                // Collision-triggered objects call Interact on every frame the player stays inside
                // and is ready, not once per entry.
                if (TriggerType == InteractionTriggerType.Collission)
                {
                    Interact();
                }
                else
                {
                    // Left requires the player to face Right, Right requires the player to face
                    // Left, and Both accepts either. Registration and the icon repeat every frame
                    // while the condition holds. Facing away clears the target only when this
                    // object holds it.
                    if (receiveInputFromDirection == InputDirection.Left && Player.CurrentDirection == PlayerController.Direction.Right ||
                    receiveInputFromDirection == InputDirection.Right && Player.CurrentDirection == PlayerController.Direction.Left ||
                        receiveInputFromDirection == InputDirection.Both)
                    {
                        Player.charInteract.setInteract(this);
                        ShowIcon();
                    }
                    else if (Player.charInteract.ToInteract == this)
                    {
                        Player.charInteract.clearInteract();
                    }
                }
            }
        }

        /// <summary>
        /// Exits are ignored while inactive, so an object deactivated during contact keeps its flag
        /// until OnDisable or a later exit.
        /// </summary>
        public virtual void OnTriggerExit2D(Collider2D collision)
        {
            if (active)
            {
                if (collision.CompareTag("Player"))
                {
                    ClearInteract();
                }
            }
        }

        public virtual void OnDisable()
        {
            if (isCollideWithPlayer)
            {
                ClearInteract();
            }
        }

        /// <summary>
        /// The ownership check stops one object's exit from clearing a target that another object
        /// has since claimed.
        /// </summary>
        private void ClearInteract()
        {
            isCollideWithPlayer = false;
            if (PlayerController.instance.charInteract.ToInteract == this)
            {
                PlayerController.instance.charInteract.clearInteract();
            }
        }

        public virtual void Interact()
        {

        }

        /// <summary>
        /// Detaches the balloon from its parent so it lives in world space. It is then placed at
        /// this object's x and 0.7 units above the player's y.
        /// </summary>
        public virtual void ShowIcon()
        {
            PlayerController.instance.charInteract.signBalloon.SetActive(false);
            PlayerController.instance.charInteract.interactiveBalloon.SetActive(true);

            PlayerController.instance.charInteract.interactiveBalloon.transform.parent = null;

            Vector3 targetPosition = transform.position;
            targetPosition.y = PlayerController.instance.transform.position.y + 0.7f;
            PlayerController.instance.charInteract.interactiveBalloon.transform.position = targetPosition;
        }


    }
}
