/*
 * Extends the aggregated player stats with one match's details: its stat row id, week, both
 * scores, the opponent's name and whether it was won. ClearAllExceptId first runs the base
 * clearing, then nulls these six members.
 */
using System;

namespace Server.Sql.Object
{
    /// <summary>
    /// A player's aggregated stats for one match, as SqlTableStatAgrPlayerMatch maps them.
    /// </summary>
    [Serializable]
    public partial class SqlStatAgrPlayerMatch : SqlStatAgrPlayer
    {
        public ulong? IdStatMatch { get; set; }
        public uint? Week { get; set; }
        public uint? ScoreLocal { get; set; }
        public uint? ScoreVisitor { get; set; }
        public string OpponentTeamName { get; set; }
        public bool? IsVictory { get; set; }

        public override void ClearAllExceptId()
        {
            base.ClearAllExceptId();
            IdStatMatch = null;
            Week = null;
            ScoreLocal = null;
            ScoreVisitor = null;
            OpponentTeamName = null;
            IsVictory = null;
        }
    }
}
