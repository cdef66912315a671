/*
 * Maps one stat ranking row: a value and a stat type for a player and team at a given second. The
 * IStatType members return StatType and Value under their interface names.
 */
using System;
using Server.Sql.Tool.Stat;

namespace Server.Sql.Object
{
    /// <summary>
    /// Sql Stat ranking object, database map 
    /// </summary>
    [Serializable]
    public class SqlStatRanking : SqlObject, IStatType
    {
        public float Value;

        public TypeStat StatType;

        public ushort Second;

        public UInt64 IdPlayer;

        public UInt64 IdTeam;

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
