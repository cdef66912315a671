using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using Client.Utils;
using Server.Sql.Object;

namespace Client
{
    /// <summary>
    /// The injuries list of a team (InjuriesTeam, Team) or of the whole league: the players
    /// InjuriesView loads, active ones first, then those given time off, each with the action
    /// button InjuriesView.MovePlayer answers (rest, force to play). The league list starts on the
    /// user's team and its team selector shows any other.
    /// </summary>
    public class Injuries : UserControl
    {
        public InjuriesView InjuriesView { get; private set; }

        private bool _allTeams;
        private readonly TeamSelector _teamSelector = new TeamSelector { Visibility = Visibility.Collapsed };

        public Injuries()
        {
            InjuriesView = new InjuriesView();
            DataContext = InjuriesView;
            StackPanel panel = new StackPanel();
            panel.Children.Add(_teamSelector);
            TextBlock label = new TextBlock();
            label.SetBinding(TextBlock.TextProperty, new Binding("InjuriesInfosLabel.LocalizedValue"));
            panel.Children.Add(label);
            panel.Children.Add(List("ActivePlayers"));
            panel.Children.Add(List("TimeOffPlayers"));
            Content = panel;
        }

        /// <summary>
        /// With allTeams the list is the league's; otherwise the caller sets SelectedTeam.
        /// </summary>
        public void Init(bool allTeams)
        {
            _allTeams = allTeams;
            _teamSelector.Visibility = allTeams ? Visibility.Visible : Visibility.Collapsed;
            if (!allTeams)
                InjuriesView.SelectedTeam = Identifier.Instance.IdTeam;
        }

        /// <summary>
        /// Loads the injuries of the team shown: the user's team, or in the league list the one
        /// picked (the user's team until another is).
        /// </summary>
        public void Load()
        {
            if (!_allTeams || InjuriesView.SelectedTeam == 0)
                InjuriesView.SelectedTeam = Identifier.Instance.IdTeam;
            if (_allTeams)
                _teamSelector.Init(OnTeamSelected, InjuriesView.SelectedTeam);
            InjuriesView.LoadPlayerInjury();
        }

        private void OnTeamSelected(SqlTeam team)
        {
            if (team != null && (uint)team.Id != InjuriesView.SelectedTeam)
            {
                InjuriesView.SelectedTeam = (uint)team.Id;
                InjuriesView.LoadPlayerInjury();
            }
        }

        private DataGrid List(string path)
        {
            DataGrid grid = new DataGrid { AutoGenerateColumns = false, IsReadOnly = true };
            grid.Columns.Add(new DataGridTextColumn { Header = "NAME", Binding = new Binding("Name") });
            grid.Columns.Add(new DataGridTextColumn { Header = "POSITION", Binding = new Binding("Position") });
            grid.Columns.Add(new DataGridTextColumn { Header = "INJURY", Binding = new Binding("Injury.LocalizedValue") });
            grid.Columns.Add(new DataGridTextColumn { Header = "CONSEQUENCE", Binding = new Binding("Consequence.LocalizedValue") });
            grid.Columns.Add(new DataGridTextColumn { Header = "DURATION", Binding = new Binding("Duration") });
            FrameworkElementFactory action = new FrameworkElementFactory(typeof(InjuryAction));
            action.SetBinding(InjuryAction.CurrentActionProperty, new Binding("Action"));
            grid.Columns.Add(new DataGridTemplateColumn { CellTemplate = new DataTemplate { VisualTree = action } });
            // The action button of a row moves its player (after a confirmation).
            grid.AddHandler(ButtonBase.ClickEvent, new RoutedEventHandler((sender, e) =>
            {
                DataGridRow row = ItemsControl.ContainerFromElement(grid, e.OriginalSource as DependencyObject) as DataGridRow;
                PlayerInjury player = row == null ? null : row.Item as PlayerInjury;
                if (player != null && player.Action < InjuryAction.Action.TIME_OFF)
                    InjuriesView.MovePlayer(player);
            }));
            grid.SetBinding(ItemsControl.ItemsSourceProperty, new Binding(path));
            return grid;
        }
    }
}
