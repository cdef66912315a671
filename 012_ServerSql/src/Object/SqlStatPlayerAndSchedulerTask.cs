/*
 * Declares two serializable records: a player statistics row that ties a player to a team
 * statistics row, and a scheduler task row with season, day, hour, league, status, world and end
 * date.
 */
using System;
using Server.Sql.Table;

namespace Server.Sql.Object
{
    [Serializable]
    public class SqlStatPlayer : SqlObject
    {
        public ulong? IdPlayer;
        public ulong? IdStatTeam;

        /// <summary>
        /// Both IDs start at 0 rather than null, so a new object reports a value for each before it
        /// is filled.
        /// </summary>
        public SqlStatPlayer()
        {
            IdPlayer = 0;
            IdStatTeam = 0;
        }

        /// <summary>
        /// The arguments come team statistics ID first and player ID second, the reverse of the
        /// field order.
        /// </summary>
        public SqlStatPlayer(ulong IdStatTeam, ulong IdPlayer)
        {
            this.IdPlayer = IdPlayer;
            this.IdStatTeam = IdStatTeam;
        }
    }

    [Serializable]
    public class SqlSchedulerTask : SqlObject
    {
        public TypeTask TypeTask;
        public uint Season;
        public TypeDay Day;
        public TypeLeague TypeLeague;
        public TypeStatus TypeStatus;
        public ulong IdWorld;
        public uint Hour;
        public DateTime DateEnd;

        public SqlSchedulerTask()
        {
        }
    }
}
