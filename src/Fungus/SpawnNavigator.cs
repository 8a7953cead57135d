/*
 * Fungus command that shows a navigator of the chosen type under parent at position, through
 * NavigatorManager, then continues. With atPlayerPos the position is taken from the player on each
 * run. Its y becomes the player's y plus 0.085 when customY is zero, and customY otherwise. 0.2 is
 * then added to z.
 */
using UnityEngine;

namespace Fungus 
{
    [CommandInfo("Navigator", "SpawnNavigator", "Spawn Navigator")]
    public class SpawnNavigator : Command 
    {
        [SerializeField]
        protected com.alvaren.asftu.NavigatorManager.NavigatorType type;
        [SerializeField]
        protected bool atPlayerPos;
        [SerializeField]
        protected float customY;
        [SerializeField]
        protected Transform parent;
        [SerializeField]
        protected Vector3 position;
        
        public override void OnEnter()
        {
            if (atPlayerPos)
            {
                // Overwrites the serialized position field itself, so the computed value stays in
                // the command after it runs.
                position = com.alvaren.asftu.PlayerController.instance.transform.position;

                // A zero customY means unset: the navigator goes just above the player.
                if (customY == 0f)
                {
                    position.y += 0.085f;
                }
                else
                {
                    position.y = customY;
                }

                position.z += 0.2f;
            }

            com.alvaren.asftu.NavigatorManager.Instance.ShowNavigator(type, parent, position);
            Continue();
        }

        public override string GetSummary()
        {
            string _temp = "at ";

            // The summary shows the stored vector only when atPlayerPos is off.
            if (atPlayerPos)
                _temp += "Player ";
            else
                _temp += position;

            return _temp;
        }
    }
}
