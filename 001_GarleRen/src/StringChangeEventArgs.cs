namespace GarleRen
{
    /// <summary>
    /// Arguments of StringChangeEventHandler; nothing raises or reads one yet.
    /// </summary>
    public class StringChangeEventArgs : System.EventArgs
    {
    }
}
