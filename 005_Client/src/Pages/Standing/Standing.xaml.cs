using Client.DataView;

namespace Client.Pages.Standing
{
    /// <summary>
    /// The standings page (Page.xaml pageStanding), over StandingView: a season choice over one
    /// StandingItem per division. The standings come from ChampionshipCommon, loaded first when
    /// nothing has loaded them yet.
    /// </summary>
    public partial class Standing : FootUsPage
    {
        public StandingView View { get { return this.Resources["StandingViewDS"] as StandingView; } }

        public Standing()
        {
            InitializeComponent();
            this.SetValue(LocalizationLib.LocalizedControl.ControlContentProperty, this.Content);
        }

        public override void Show()
        {
            if (ChampionshipCommon.Instance.GetChampionshipDictionary() == null)
                ChampionshipCommon.Instance.UpdateDictionary(error => View.Init());
            else
                View.Init();
            base.Show();
        }
    }
}
