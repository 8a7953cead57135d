namespace NodeEditorFramework.Standard
{
    /// <summary>Names a room of the map.</summary>
    [System.Serializable]
    public class RoomReference
    {
        public string room;
    }
}
