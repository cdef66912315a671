/*
 * Code-behind for a league statistics page that drives a StatGeneralView taken from its XAML
 * resources: Show enables requests and initializes the view, the range buttons forward to it, and
 * the view's full-stat completion event updates which controls are shown.
 */
using Client.DataView;

namespace Client.Pages.League
{
    public partial class StatGeneral
    {
        public StatGeneralView View
        {
            // The as cast yields null when the resource is absent or is of another type.
            get { return Resources["StatGeneralViewDS"] as StatGeneralView; }
        }

        public StatGeneral()
        {
            InitializeComponent();
            View.OnFullStatComplete += OnFullStatComplete;

            this.SetValue(LocalizationLib.LocalizedControl.ControlContentProperty, Content);
        }

        public void OnFullStatComplete()
        {
            CommonView.HideOrShowOn(View.StatCategories, m_StatsView, m_NoStatsLabel);
        }

        public override void Show()
        {
            View.AreRequestActivated = true;
            View.Init();         
            base.Show();
        }

        private void OnDownRange(object sender, System.Windows.RoutedEventArgs e)
        {
            View.DownRange();
        }

        private void OnUpRange(object sender, System.Windows.RoutedEventArgs e)
        {
            View.UpRange();
        }
    }
}
