namespace Client.Pages.Draft
{
    using System.Windows;
    using System.Windows.Controls;
    using Client.Utils;
    /// <summary>
    /// Logique d'interaction pour DraftNextTurnPage.xaml
    /// </summary>
    public partial class DraftNextTurnPage : FootUsPage
    {
        /// <summary>
        /// Constructeur de la page
        /// </summary>
        public DraftNextTurnPage()
        {
            this.InitializeComponent();
            // Runs after InitializeComponent so that Content holds the XAML tree being registered
            // for localization.
            this.SetValue(LocalizationLib.LocalizedControl.ControlContentProperty, Content);
        }

        /// <summary>
        /// Permet d'afficher la page
        /// </summary>
        public override void Show()
        {
            // The draft control is reloaded with the current team on every display, before the
            // base Show runs.
            draftTurnNext.Init(Identifier.Instance.IdTeam);
            base.Show();
        }
    }
}
