using System.Windows.Controls;

namespace Client
{
    /// <summary>
    /// A team's name, colours and record above the team pages, over TeamHeaderView.
    /// </summary>
    public class TeamHeader : UserControl
    {
        public TeamHeaderView View { get; private set; }

        public TeamHeader()
        {
            View = new TeamHeaderView();
            DataContext = View;
        }

        public ulong IdTeam
        {
            get { return View.IdTeam; }
            set { View.IdTeam = value; }
        }

        public void Init()
        {
            View.Init();
        }

        public void OnShow()
        {
            View.OnShow();
        }
    }
}
