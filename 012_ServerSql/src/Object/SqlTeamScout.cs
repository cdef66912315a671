/*
 * A serializable record linking a team to a player with a scouting value and its season and day,
 * all nullable.
 */
namespace Server.Sql.Object {
    using System;
    /// <summary>Scout object</summary>
    [System.Serializable]
    public class SqlTeamScout : SqlObject {
        #region Attribute
        public uint? IdTeam;
        public ulong? IdPlayer;
        /** Type Scout */
        public ushort? Scouted;
        public ushort? Season;
        public ushort? Day;
        #endregion
        public SqlTeamScout()
            : base() {
        }
        /// <summary>
        /// Nested scouting states with fixed numeric values from 0 to 2.
        /// </summary>
        public enum ScoutState : int {
            InScoutList = 0,
            ScoutedNextWeek = 1,
            Scouted = 2
        }
    }
}
