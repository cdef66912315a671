using System;

namespace Server.Sql.Object
{
    /// <summary>
    /// The aggregated stats of a team as the team choice lists them; a team with no stats yet
    /// carries only its id, name and league.
    /// </summary>
    [Serializable]
    public class SqlStatAgrTeamFull
    {
        public SqlStatAgrTeam SqlStatAgrTeam { get; set; }
    }
}
