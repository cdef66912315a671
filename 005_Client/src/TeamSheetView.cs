/*
 * Holds a team sheet's data for binding: the team's aggregated stats, the full team and its
 * manager. Each property raises a change notification when set. FullTeam and Manager change only
 * through the two server callbacks. GetRank reads one rank out of the stats' raw rank text.
 */
using System.Collections.Generic;
using Client.Utils.Abstract;
using DataBaseLite.Handler;
using Server.Sql.Object;
using Server.Sql.Tool.Stat;

namespace Client
{
    /// <summary>A team sheet's data: the team's aggregated stats, its team and its manager.</summary>
    public class TeamSheetView : Client.DataView.DataView
    {
        private SqlStatAgrTeam _statAgrTeam;
        private FullTeam _fullTeam;
        private SqlManager _manager;

        public SqlStatAgrTeam StatAgrTeam
        {
            get { return _statAgrTeam; }
            set { _statAgrTeam = value; RaisePropertyChanged("StatAgrTeam"); }
        }

        public FullTeam FullTeam
        {
            get { return _fullTeam; }
            private set { _fullTeam = value; RaisePropertyChanged("FullTeam"); }
        }

        public SqlManager Manager
        {
            get { return _manager; }
            private set { _manager = value; RaisePropertyChanged("Manager"); }
        }

        public void ServerDataCallBack(FullTeam team)
        {
            FullTeam = team;
        }

        public void ServerManagerCallBack(SqlManager manager)
        {
            Manager = manager;
        }

        /// <summary>The team's rank on an offensive or defensive stat; unranked teams come last.</summary>
        public int GetRank(int index, bool isDefense)
        {
            // Before any stats are loaded, every stat ranks as unranked.
            if (_statAgrTeam == null)
                return int.MaxValue;
            List<string> ranks = StatHelper.ConvertFromRaw(isDefense ? _statAgrTeam.RawDefRank : _statAgrTeam.RawOffRank);
            int rank;
            // Example: ranks "3", "0", "x" give 3 at index 0, and int.MaxValue at indexes 1 and 2
            // and at any index past the end, so missing ranks sort last.
            return ranks != null && index < ranks.Count && int.TryParse(ranks[index], out rank) && rank > 0 ? rank : int.MaxValue;
        }
    }
}
