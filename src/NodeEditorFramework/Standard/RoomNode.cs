namespace NodeEditorFramework.Standard
{
    /// <summary>A room of the map; its dynamic connection ports are its gates.</summary>
    public class RoomNode : Node
    {
    }
}
