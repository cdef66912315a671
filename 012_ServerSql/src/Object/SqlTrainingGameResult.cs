/*
 * Record of a player's training game result, holding ids, two values and display names.
 */
using System;

namespace Server.Sql.Object
{
    public class SqlTrainingGameResult : SqlObject
    {
        public UInt64? IdPlayer;
        public UInt32? IdGame;
        public float? Value;
        public float? RegisValue;
        public String Name, Surname, GameName;
    }
}
