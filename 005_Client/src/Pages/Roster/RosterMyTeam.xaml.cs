namespace Client.Pages.Roster
{
    /// <summary>
    /// The roster of the user's own team: the shared Roster control in own-team mode (RosterAllTeam shows every team).
    /// </summary>
    public partial class RosterMyTeam : FootUsPage
    {
        public RosterMyTeam()
        {
            InitializeComponent();
            SetValue(LocalizationLib.LocalizedControl.ControlContentProperty, Content);
            _rosterPage.Init(false);
        }

        /// <summary>
        /// 1 offence, 2 defence, 3 special teams (Page.xaml sets it on pages 2 and 3).
        /// </summary>
        public int TypeRoster
        {
            get { return _rosterPage.TypeRoster; }
            set { _rosterPage.TypeRoster = value; }
        }

        public override void Show()
        {
            _rosterPage.Show();
            base.Show();
        }
    }
}
