using System;
using Server.Sql.Tool.Stat;

namespace Server.Sql.Object
{
    /// <summary>
    /// One stat action with the player, team, play and quarter it belongs to, as
    /// SqlJoinStatPlayerToTeamAndMatch reads it.
    /// </summary>
    [Serializable]
    public class SqlStatPlayerToTeamAndMatch : SqlObject, IStatType
    {
        public float Value;

        public TypeStat StatType;

        public ushort Second;

        public byte Quarter;

        public UInt64 IdStatGame;

        public UInt64 IdPlayer;

        public UInt64 IdTeam;

        public ushort Season;

        #region IStatType Support
        public TypeStat StatTypeIA
        {
            get { return StatType; }
        }
        public float ValueIA
        {
            get { return Value; }
        }
        #endregion
    }
}
