using System.Windows.Controls;
using Client.DataView;
using Client.Utils;

namespace Client.Pages.Trans_Injuries
{
    /// <summary>
    /// Transfers and injuries of the user's own team (Trans_InjuriesAllTeam lists every team).
    /// </summary>
    public class Trans_InjuriesMyTeam : FootUsPage
    {
        private readonly Trans_Injuries _injuriesPage = new Trans_Injuries();

        public Trans_InjuriesMyTeam()
        {
            Content = _injuriesPage;
            _injuriesPage.Init(false);
        }

        public override void Show()
        {
            base.Show();
            _injuriesPage.Show();
        }
    }
}
