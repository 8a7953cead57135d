/*
 * Sends the player to another scene on interaction. It first takes control away from the player,
 * then asks SceneLoad for an eye-fade move to sceneToMove, arriving at the object named
 * moveToPosition. It shows the sign balloon instead of the regular interaction balloon.
 */
using UnityEngine;
using NodeEditorFramework.Standard;

namespace com.alvaren.asftu
{
    public class InteractableObject_MoveScene : InteractableObject
    {
        public enum direct
        {
            SAME,
            LEFT,
            RIGHT
        }

        public InteractionTriggerType type;
        public direct setDirection;

        public GateReference gateReference;

        [SerializeField]
        private string sceneToMove;

        public string moveToPosition;

        public override InteractionTriggerType TriggerType => type;

        public override void Interact()
        {
            // Toggles only while the player is controllable, so control ends up off in either
            // case.
            if (PlayerController.instance.getControllable())
                PlayerController.instance.toggleControllable();

            SceneLoad.MoveScene(new SceneLoad.SceneLoadSetting()
            {
                sceneName = sceneToMove,
                moveToObjectName = moveToPosition,
                isDirectLeft = GetDirection(),
                fadeType = SceneLoad.SceneLoadFadeType.Eye
            });
        }

        /// <summary>
        /// LEFT and RIGHT force the arrival facing; SAME copies the player's current sprite flip,
        /// where flipX true means facing left.
        /// </summary>
        bool GetDirection()
        {
            if (setDirection == direct.LEFT)    return true;
            else if (setDirection == direct.RIGHT)  return false;
            else
            {
                return PlayerController.instance.sr.flipX;
            }
        }

        /// <summary>
        /// Same placement as the base icon, with the two balloons swapped.
        /// </summary>
        public override void ShowIcon()
        {
            PlayerController.instance.charInteract.interactiveBalloon.SetActive(false);
            PlayerController.instance.charInteract.signBalloon.SetActive(true);

            PlayerController.instance.charInteract.signBalloon.transform.parent = null;

            Vector3 targetPosition = transform.position;
            targetPosition.y = PlayerController.instance.transform.position.y + 0.7f;
            PlayerController.instance.charInteract.signBalloon.transform.position = targetPosition;
        }
    }
}
