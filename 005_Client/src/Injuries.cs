using System.Windows.Controls;
using System.Windows.Data;
using Client.Utils;

namespace Client
{
    /// <summary>
    /// The injuries list of a team (InjuriesTeam, Team) or of the whole league: the players
    /// InjuriesView loads, active ones first, then those given time off.
    /// </summary>
    public class Injuries : UserControl
    {
        public InjuriesView InjuriesView { get; private set; }

        public Injuries()
        {
            InjuriesView = new InjuriesView();
            DataContext = InjuriesView;
            StackPanel panel = new StackPanel();
            panel.Children.Add(List("ActivePlayers"));
            panel.Children.Add(List("TimeOffPlayers"));
            Content = panel;
        }

        /// <summary>
        /// With allTeams the list is the league's; otherwise the caller sets SelectedTeam.
        /// </summary>
        public void Init(bool allTeams)
        {
            if (!allTeams)
                InjuriesView.SelectedTeam = Identifier.Instance.IdTeam;
        }

        private static ItemsControl List(string path)
        {
            ItemsControl list = new ItemsControl { DisplayMemberPath = "Name" };
            list.SetBinding(ItemsControl.ItemsSourceProperty, new Binding(path));
            return list;
        }
    }
}
