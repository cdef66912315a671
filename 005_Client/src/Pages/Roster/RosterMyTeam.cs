using System.Windows.Controls;
using Client.DataView;
using Client.Utils;

namespace Client.Pages.Roster
{
    /// <summary>
    /// The roster of the user's own team: the shared Roster control in own-team mode (RosterAllTeam shows every team).
    /// </summary>
    public class RosterMyTeam : FootUsPage
    {
        private readonly Roster _rosterPage = new Roster();

        public RosterMyTeam()
        {
            Content = _rosterPage;
            _rosterPage.Init(false);
        }

        public override void Show()
        {
            _rosterPage.Show();
            base.Show();
        }
    }
}
