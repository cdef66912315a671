namespace PrinoBex
{
    /// <summary>
    /// Text sink whose AddText receives one message string per call.
    /// </summary>
    public interface ITextContainer
    {
        void AddText(string _strMessage);
    }
}
