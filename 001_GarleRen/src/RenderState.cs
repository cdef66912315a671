namespace GarleRen
{
    /// <summary>
    /// Render state handed to a prefab on the engine side. The callers pass it through the RPC as JSON and read no member of it.
    /// </summary>
    public class RenderState
    {
    }
}
