using System.Windows.Controls;

namespace Client.Pages.Trans_Injuries
{
    /// <summary>
    /// The transfers and injuries panel shared by Trans_InjuriesAllTeam and Trans_InjuriesMyTeam:
    /// the league's transactions, and the injuries of the league or of the user's team.
    /// </summary>
    public partial class Trans_Injuries : UserControl
    {
        public Trans_Injuries()
        {
            InitializeComponent();
            SetValue(LocalizationLib.LocalizedControl.ControlContentProperty, Content);
        }

        public void Init(bool showTeams)
        {
            // The transactions are the league's, so their team column shows on both pages.
            _transactions.Init(true);
            _injuries.Init(showTeams);
        }

        public void Show()
        {
            _transactions.TransactionsView.UpdatePage();
            _injuries.Load();
        }
    }
}
