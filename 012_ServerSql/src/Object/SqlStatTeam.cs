/*
 * Serializable record tying a team and its opponent to a stat match id.
 */
using System;

namespace Server.Sql.Object
{
    [Serializable]
    public class SqlStatTeam : SqlObject
    {
        public System.UInt64? IdTeam;
        public System.UInt64? IdTeamOpponent;
        public System.UInt64? IdStatMatch;

        public SqlStatTeam()
        {
            IdTeam = 0;
            IdStatMatch = 0;
            IdTeamOpponent = 0;
        }

        /// <summary>
        /// Chains to the parameterless constructor, which sets all three ids to 0 rather than null,
        /// then overwrites them. Note that the match id is the first parameter.
        /// </summary>
        public SqlStatTeam(System.UInt64 IdStatMatch, System.UInt64 IdTeam, System.UInt64 idTeamOpponent):this()
        {
            this.IdTeam = IdTeam;
            this.IdStatMatch = IdStatMatch;
            this.IdTeamOpponent = idTeamOpponent;
        }
    }
}
