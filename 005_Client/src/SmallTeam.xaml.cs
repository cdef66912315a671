/*
 * A compact team card that shows a Champion through the SmallTeamView in its resources. Its
 * see-team button opens the team sheet for the champion the button is bound to.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Tool.Championship;
using Client.DataView;
using LocalizationLib;

namespace Client
{
    public partial class SmallTeam : UserControl
    {
        public SmallTeamView View
        {
            get
            {
                return Resources["SmallTeamViewDS"] as SmallTeamView;
            }
        }

        public SmallTeam()
        {
            InitializeComponent();
            SetValue(LocalizationLib.LocalizedControl.ControlContentProperty, Content);
        }

        public void SetChampion(Champion champion)
        {
            View.Champion = champion;
        }

        private void OnSeeTeam(object sender, RoutedEventArgs e)
        {
            Button button = sender as Button;

            if (button != null)
            {
                // Only a button whose DataContext is a Champion acts; the champion's IdTeam
                // selects which team sheet to open.
                if (button.DataContext is Champion)
                    FootUsPage.CurrentPage.ShowTeamSheet((button.DataContext as Champion).IdTeam, true);
            }
        }

    }
}
