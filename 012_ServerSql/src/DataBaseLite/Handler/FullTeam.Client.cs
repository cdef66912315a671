using System.Windows.Media.Imaging;
using Server.Tool;

namespace DataBaseLite.Handler
{
    /// <summary>
    /// What the client reads of a team it loaded: whether the load went well, whether no manager
    /// owns the team yet (IdOwner 0, as the team table reads it), and its default logo.
    /// </summary>
    public partial class FullTeam
    {
        public StatusInfo statusInfo;

        public bool IsFree
        {
            get { return sqlTeam != null && (sqlTeam.IdOwner ?? 0) == 0; }
        }

        public BitmapImage DefaultLogo
        {
            get { return Client.Utils.ImageProvider.Instance.GetTeamLogo(sqlTeam.IdImageIcon ?? 1); }
        }
    }
}
