/*
 * A page that shows injuries for the signed-in user's team. Each time it is shown, it resets the
 * injuries control, points it at the team from Identifier.Instance, and loads that team's player
 * injuries.
 */
using Client.DataView;
using Client.Utils;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace Client.Pages.Injuries
{
    public partial class InjuriesTeam : FootUsPage
    {
        // Constructors.
        public InjuriesTeam()
        {
            InitializeComponent();
            SetValue(LocalizationLib.LocalizedControl.ControlContentProperty, Content);
        }

        // Methods.
        public override void Show()
        {
            _injuries.Init(false);

            // The team must be set before LoadPlayerInjury, because the load reads SelectedTeam.
            _injuries.InjuriesView.SelectedTeam = Identifier.Instance.IdTeam;
            _injuries.InjuriesView.LoadPlayerInjury();
            // The base Show runs last, so the page appears with its data already requested.
            base.Show();
        }
    }
}
