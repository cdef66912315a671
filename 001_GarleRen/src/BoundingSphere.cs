namespace GarleRen
{
    /// <summary>
    /// Bounding sphere of a prefab, as the engine answers it. The callers pass it through the RPC as JSON and read no member of it.
    /// </summary>
    public class BoundingSphere
    {
    }
}
