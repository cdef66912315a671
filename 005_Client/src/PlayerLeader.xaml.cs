using System.Windows.Controls;
using Client.DataView;
using Client.Utils;
using Server.Sql;

namespace Client
{
    /// <summary>
    /// A player leaders table (LeadersView), over PlayerLeaderView; the leader type is set last and
    /// starts the query. The first player's face and the header top the ranked players; a row opens
    /// the player's summary (PlayerLeaderView.SelectedIndex).
    /// </summary>
    public partial class PlayerLeader : UserControl
    {
        public PlayerLeaderView View { get { return this.Resources["PlayerLeaderViewDS"] as PlayerLeaderView; } }

        public PlayerLeader()
        {
            InitializeComponent();
        }

        public TypeMatch TypeMatch { get { return View.TypeMatch; } set { View.TypeMatch = value; } }
        public TypeLeague League { get { return View.League; } set { View.League = value; } }
        public ushort Season { get { return View.SelectedSeason; } set { View.SelectedSeason = value; } }
        public LocalizedString Header { get { return View.Header; } set { View.Header = value; } }
        public bool IsStatCountEnable { get { return View.IsCount; } set { View.IsCount = value; } }
        public TypeLeaderPlayer TypeLeaderPlayer { get { return View.TypeLeader; } set { View.TypeLeader = value; } }
    }
}
