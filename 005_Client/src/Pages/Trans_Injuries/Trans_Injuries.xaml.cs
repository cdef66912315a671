using System.Windows.Controls;
using Client.Utils;

namespace Client.Pages.Trans_Injuries
{
    /// <summary>
    /// The transfers and injuries panel shared by Trans_InjuriesAllTeam and Trans_InjuriesMyTeam:
    /// the league's transactions and the injuries of the user's team.
    /// </summary>
    public class Trans_Injuries : UserControl
    {
        private readonly Client.Injuries _injuries = new Client.Injuries();
        private readonly Transactions _transactions = new Transactions();

        public Trans_Injuries()
        {
            StackPanel panel = new StackPanel();
            panel.Children.Add(_transactions);
            panel.Children.Add(_injuries);
            Content = panel;
        }

        public void Init(bool showTeams)
        {
            _injuries.Init(showTeams);
        }

        public void Show()
        {
            _transactions.TransactionsView.UpdatePage();
            _injuries.Load();
        }
    }
}
