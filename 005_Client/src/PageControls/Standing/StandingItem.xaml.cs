/*
 * Shows one division's standings in either a compact grid or a full grid, backed by a
 * StandingItemView kept in the control's resources. Callers clear the view, add championship and
 * team rows and set the division name, and the grids bound to that view display them. Clicking a
 * row's button opens that team's sheet on the current page.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

using Client.DataView;
using Client.Utils;
using Server.Sql.Object;
using Server.Sql;
using DataBaseLite.Handler;

namespace Client.PageControls.Standing
{
    /// <summary>
    /// Interaction logic for StandingItem.xaml
    /// </summary>
    public partial class StandingItem : UserControl
    {
        public enum AvailableSizes
        {
            Minimized,
            Maximized,
            None
        }
        protected const double m_defaultRootWidth = 664;

        protected const double m_MinimizedWidth = 503;


        /// <summary>
        /// The view is looked up by resource key on every access, so it is null if the XAML
        /// resource is missing or of another type, and each forwarding method below would then
        /// throw.
        /// </summary>
        public StandingItemView View
        {
            get
            {
                return Resources["StandingItemViewDS"] as StandingItemView;
            }
        }

        /// <summary>
        /// The size defaults to None, which SetSize ignores, so the visibility and width declared
        /// in the XAML stay as they are.
        /// </summary>
        public StandingItem(AvailableSizes size = AvailableSizes.None) :
            base()
        {
            InitializeComponent();

            SetSize(size);

            this.SetValue(LocalizationLib.LocalizedControl.ControlContentProperty, this.Content);
        }

        /// <summary>
        /// Minimized shows only the small grid and fixes the root at 503 pixels. Maximized shows
        /// the full grid and sets the width to NaN so WPF sizes it automatically. Hidden grids
        /// still take layout space, unlike Collapsed ones.
        /// </summary>
        public void SetSize(AvailableSizes size)
        {
            if (size == AvailableSizes.Minimized)
            {
                _miniGrid.Visibility = Visibility.Visible;
                _normalGrid.Visibility = Visibility.Hidden;
                this.LayoutRoot.Width = m_MinimizedWidth;
            }
            else if (size == AvailableSizes.Maximized)
            {
                _miniGrid.Visibility = Visibility.Hidden;
                _normalGrid.Visibility = Visibility.Visible;
                this.LayoutRoot.Width = double.NaN;
            }
        }

        public void Clear()
        {
            View.Clear();
        }

        public void Add(SqlChampionship sqlChampionship, SqlTeam sqlTeam)
        {
            View.Add(sqlChampionship, sqlTeam);
        }

        public void SetDivisionName(string name)
        {
            View.DivisionName = name;
        }

        /// <summary>
        /// Only a Button whose DataContext is a StandingLine opens a team sheet; any other sender
        /// or data context is ignored.
        /// </summary>
        private void OnSeeTeam(object sender, RoutedEventArgs e)
        {
            Button button = sender as Button;
            if (button != null && button.DataContext is StandingLine)
            {
                FootUsPage.CurrentPage.ShowTeamSheet((button.DataContext as StandingLine).Team.Id, true);
            }
        }

        private void _miniGridStanding_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }

    }
}
