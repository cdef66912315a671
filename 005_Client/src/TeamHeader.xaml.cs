using System.Windows.Controls;

namespace Client
{
    /// <summary>
    /// A team's name, logo, record, stadium, last game and season titles above the team pages,
    /// from TeamHeaderView.
    /// </summary>
    public partial class TeamHeader : UserControl
    {
        public TeamHeaderView View
        {
            get { return Resources["TeamHeaderViewDS"] as TeamHeaderView; }
        }

        public TeamHeader()
        {
            InitializeComponent();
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
