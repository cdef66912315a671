/*
 * A WPF user control whose only code runs InitializeComponent when constructed, so its content
 * comes from its paired markup.
 */
namespace Client
{
    using System.Runtime.Versioning;
    using System.Windows;
    using System.Windows.Automation;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Ink;
    using System.Windows.Media.Animation;
    using System.Windows.Resources;
    using System.Windows.Threading;
    using System.Windows.Markup;
    using Tool;

    public partial class TeamSummary : UserControl
    {
        public TeamSummary()
        {
            // Named elements from the markup stay null until this call returns, so code added here
            // must come after it.
            InitializeComponent();
        }
    }
}
