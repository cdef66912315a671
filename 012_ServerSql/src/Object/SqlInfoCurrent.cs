/*
 * Serializable data object of nullable fields for a world's current season, day, hour, date and
 * timing settings. No logic runs here, and null marks a value as unset.
 */
using System;

namespace Server.Sql.Object
{
    [Serializable]
    public class SqlInfoCurrent : SqlObject
    {
        public System.Nullable<System.UInt64> IdWorld;
        public System.Nullable<System.UInt32> Season;
        public System.Nullable<TypeDay> Day;
        public System.Nullable<System.UInt32> Hour;
        public System.Nullable<DateTime> Date;
        public System.Nullable<System.UInt32> Granularity;
        public System.Nullable<System.UInt32> StartSeason;
        public System.Nullable<System.Boolean> Stop;
        public System.Nullable<System.UInt32> DelayMatch;
    }
}
