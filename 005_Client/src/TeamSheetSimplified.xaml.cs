/*
 * A team sheet control whose team ids live on its view. The caller sets IdTeam and IdTeamOpponent.
 * OnShow then passes the view the flag that chooses between the last match and the season.
 */
using System.Windows.Controls;

namespace Client
{
    /// <summary>
    /// A team's season statistics or last match, beside its opponent's, from
    /// TeamSheetSimplifiedView (Team page, DialBox).
    /// </summary>
    public partial class TeamSheetSimplified : UserControl
    {
        public TeamSheetSimplifiedView View
        {
            get { return Resources["TeamSheetSimplifiedViewDS"] as TeamSheetSimplifiedView; }
        }

        public TeamSheetSimplified()
        {
            InitializeComponent();
            SetValue(LocalizationLib.LocalizedControl.ControlContentProperty, Content);
        }

        /// <summary>
        /// Read and written straight through the view, so the control keeps no id of its own.
        /// </summary>
        public ulong IdTeam
        {
            get { return View.IdTeam; }
            set { View.IdTeam = value; }
        }

        public ulong IdTeamOpponent
        {
            get { return View.IdTeamOpponent; }
            set { View.IdTeamOpponent = value; }
        }

        public void OnShow(bool bUseLastMatch)
        {
            View.OnShow(bUseLastMatch);
        }
    }
}
