using System;

namespace Server.Sql.Object
{
    /// <summary>
    /// A player's main stats for a season (StatAgrPlayerMain), as SqlTableStatAgrPlayerMain maps them.
    /// </summary>
    [Serializable]
    public partial class SqlStatAgrPlayerMain : SqlObject
    {
        public ulong? IdPlayer { get; set; }
        public Player_Type? PlayerType { get; set; }
        public string PlayerProfile { get; set; }
        public string RawMainStats { get; set; }
        public string RawMainStatsHeader { get; set; }
        public uint? Season { get; set; }
        public TypeLeague? League { get; set; }
        public ulong? IdTeam { get; set; }

        /// <summary>Empties every member but Id, so that an update writes only what is set after.</summary>
        public void ClearAllExceptId()
        {
            IdPlayer = null;
            PlayerType = null;
            PlayerProfile = null;
            RawMainStats = null;
            RawMainStatsHeader = null;
            Season = null;
            League = null;
            IdTeam = null;
        }
    }
}
