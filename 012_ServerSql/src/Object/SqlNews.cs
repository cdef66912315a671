/*
 * Serializable news record with nullable type, league, world, team, player, week and fame values
 * plus a text payload, held as public fields with no change notification.
 */
using System;

namespace Server.Sql.Object
{
    [global::System.SerializableAttribute()]
    public class SqlNews : SqlObject
    {
        public System.Nullable<TypeNews> TypeNews;        
        public System.Nullable<TypeLeague> TypeLeague;
        public System.Nullable<UInt32> IdWorld;
        public System.Nullable<UInt64> IdTeam;
        public System.Nullable<UInt64> IdPlayer;
        public System.Nullable<TypeDay> Week;
        public string Data;
        public System.Nullable<UInt16> Fame;
    }
}
