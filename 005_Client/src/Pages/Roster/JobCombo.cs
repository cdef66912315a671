using System.Windows.Controls;

namespace Client.Pages.Roster
{
    /// <summary>
    /// The position selector of a roster row; its changes count only once it has been loaded
    /// with the row's positions.
    /// </summary>
    public class JobCombo : ComboBox
    {
        public bool initialized;

        public JobCombo()
        {
            Loaded += (sender, e) => initialized = true;
        }
    }
}
