/*
 * Fungus command that sets NavigatorManager's target room from a RoomReference chosen in the
 * inspector, then continues. Its summary resolves the reference through MapNodeCanvas and shows
 * the room's name, or nothing when that lookup returns null.
 */
using UnityEngine;
using NodeEditorFramework;
using NodeEditorFramework.Standard;

namespace Fungus 
{
    [CommandInfo("CatNavigator", "SetTargetRoom", "Set Target Room")]
    public class SetTargetRoom : Command 
    {
        [SerializeField]
        protected RoomReference roomRef;
        
        public override void OnEnter()
        {
            com.alvaren.asftu.NavigatorManager.Instance.SetTargetRoom(roomRef);

            Continue();
        }
        
        public override string GetSummary()
        {
            RoomNode room = MapNodeCanvas.GetRoom(roomRef);

            if (room != null)
            {
                return "to " + room.name;
            }
            else
            {
                return "";
            }
        }
    }
}
