namespace GarleRen
{
    /// <summary>
    /// One key of a float curve that the engine samples. The callers pass it through the RPC as JSON and read no member of it.
    /// </summary>
    public class FloatKey
    {
    }
}
