namespace NodeEditorFramework.Standard
{
    /// <summary>Names a gate of a room of the map.</summary>
    [System.Serializable]
    public class GateReference
    {
        public string room;
        public string gate;
    }
}
