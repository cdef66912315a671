using System.Windows.Controls;
using Client.DataView;
using Client.Utils;

namespace Client.Pages.Playbook
{
    /// <summary>
    /// The defensive playbook page (Page.xaml pagePlaybookDefensive).
    /// </summary>
    public class PlaybookDefensive : PlaybookPage
    {
        public PlaybookDefensive()
            : base(Server.Sql.TypeGameGroup.DEFENSIVE)
        {
        }
    }
}
