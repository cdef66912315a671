using System;
using DataBaseLite.Handler;
using Server.Sql.Object;

namespace DataBaseLite
{
    /// <summary>
    /// The aggregated stats of a team as the team choice lists them; a team with no stats yet
    /// carries only its id, name and league. Its FullTeam, unless set, is the team those give.
    /// </summary>
    [Serializable]
    public class SqlStatAgrTeamFull
    {
        private FullTeam _fullTeam;

        public SqlStatAgrTeam SqlStatAgrTeam { get; set; }

        public FullTeam FullTeam
        {
            get
            {
                if (_fullTeam == null && SqlStatAgrTeam != null)
                    _fullTeam = new FullTeam { sqlTeam = new SqlTeam { Id = SqlStatAgrTeam.IdTeam ?? 0, Name = SqlStatAgrTeam.TeamProfile } };
                return _fullTeam;
            }
            set { _fullTeam = value; }
        }
    }
}
