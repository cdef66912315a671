using System.Windows.Controls;
using Client.DataView;
using Client.Utils;

namespace Client.Pages.Injuries
{
    /// <summary>
    /// The injuries of every team of the league (InjuriesTeam shows the user's own).
    /// </summary>
    public class InjuriesLeague : FootUsPage
    {
        private readonly Client.Injuries _injuries = new Client.Injuries();

        public InjuriesLeague()
        {
            Content = _injuries;
        }

        public override void Show()
        {
            _injuries.Init(true);
            _injuries.Load();
            base.Show();
        }
    }
}
