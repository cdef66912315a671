/*
 * Shows transfers and injuries for all teams: the constructor sets up the embedded injuries
 * control with team display on, and Show shows the base page, then that control.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace Client.Pages.Trans_Injuries
{
	public partial class Trans_InjuriesAllTeam : FootUsPage
	{
		public Trans_InjuriesAllTeam()
		{
			InitializeComponent();
			SetValue(LocalizationLib.LocalizedControl.ControlContentProperty, this.Content);
            bool showTeams = true;
			_injuriesPage.Init(showTeams);
		}

		public override void Show()
		{
			base.Show();
            _injuriesPage.Show();
		}
	}
}
