/*
 * A team injury list. Selecting a row in its data grid opens that player's summary, and every
 * selection change clears the view's PlayersChanged flag.
 */
using System.Windows.Controls;
using Client.DataView;

namespace Client
{
    public partial class TeamInjuries : UserControl
    {
        public TeamInjuriesView TeamInjuriesView
        {
            get
            {
                return Resources["TeamInjuriesViewDS"] as TeamInjuriesView;
            }
        }

        public TeamInjuries()
        {
            InitializeComponent();
            SetValue(LocalizationLib.LocalizedControl.ControlContentProperty, Content);
        }

        private void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if ((sender as DataGrid).SelectedItem != null)
            {
                PlayerInjured injuredPlayer = (sender as DataGrid).SelectedItem as PlayerInjured;
                object objDataGrid = (sender as DataGrid).Parent;

                FootUsPage.CurrentPage.ShowPlayerSummary(injuredPlayer.GetId(), true);
            }

            // Reset on every selection change, including a cleared selection, so afterwards the
            // flag reflects only list changes made since the last selection.
            TeamInjuriesView.PlayersChanged = false;
        }
    }
}
