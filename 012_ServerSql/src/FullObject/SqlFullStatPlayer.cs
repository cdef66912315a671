/*
 * Holds one player statistic: a player id, a stat type, its float value and an IdStatGame.
 */
using System;
using System.Data.Common;
using Server.Sql.Filter;
using Server.Sql.Object;

namespace Server.Sql.FullObject
{
    [Serializable]
    public class SqlFullStatPlayer : SqlObject
    {
        public ulong PlayerId;
        public TypeStat StatType;
        public float Value;
        public ulong IdStatGame;
    }
}
