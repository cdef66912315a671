/*
 * Subclasses WindowsFormsHost without adding anything; its constructor only calls the base
 * constructor.
 */
using System.Windows.Forms.Integration;

namespace Client
{
    public class CustomtWindowsFormsHost : WindowsFormsHost
    {
        public CustomtWindowsFormsHost()
            : base()
        {
        }
    }
}
