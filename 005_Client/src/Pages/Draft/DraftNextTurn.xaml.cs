using System.Windows.Controls;

namespace Client.Pages.Draft
{
    /// <summary>
    /// The next draft turn panel (DraftShortList, DraftNextTurnPage): the draft turns the team
    /// holds, from DraftNextTurnView.
    /// </summary>
    public partial class DraftNextTurn : UserControl
    {
        public DraftNextTurnView View
        {
            get { return Resources["DraftNextTurnViewDS"] as DraftNextTurnView; }
        }

        public DraftNextTurn()
        {
            InitializeComponent();
            SetValue(LocalizationLib.LocalizedControl.ControlContentProperty, Content);
        }

        public void Init(uint idTeam)
        {
            View.Init(idTeam);
        }
    }
}
