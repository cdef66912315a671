using System.Windows.Controls;
using Client.DataView;
using Client.Utils;

namespace Client.Pages.Playbook
{
    /// <summary>
    /// The offensive playbook page (Page.xaml pagePlaybookOffensive).
    /// </summary>
    public class PlaybookOffensive : PlaybookPage
    {
        public PlaybookOffensive()
            : base(Server.Sql.TypeGameGroup.OFFENSIVE)
        {
        }
    }
}
