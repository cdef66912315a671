namespace GarleRen
{
    /// <summary>
    /// Header of one custom node type the engine declares. The callers pass it through the RPC as JSON and read no member of it.
    /// </summary>
    public class CustomNodeHeaderDesc
    {
    }
}
