/*
 * Records one statistic value for a stat player in a stat game at a given second. The
 * parameterless constructor sets every field to 0 rather than null, so a fresh object has all
 * fields present. The other constructor copies each argument into its field.
 */
using System;

namespace Server.Sql.Object
{
    [Serializable]
    public class SqlStatAction : SqlObject
    {
        public ulong? IdStatPlayer;

        public ulong? IdTypeStat;

        public double? Value;

        public ulong? IdStatGame;

        public uint? Second;

        public SqlStatAction()
        {
            IdStatPlayer = 0;
            IdTypeStat = 0;
            Value = 0;
            IdStatGame = 0;
            Second = 0;
        }

        public SqlStatAction(ulong IdStatPlayer, ulong IdTypeStat, double Value,
                             ulong IdStatGame, uint second)
        {
            this.IdStatPlayer = IdStatPlayer;
            this.IdTypeStat = IdTypeStat;
            this.Value = Value;
            this.IdStatGame = IdStatGame;
            this.Second = second;
        }
    }
}
