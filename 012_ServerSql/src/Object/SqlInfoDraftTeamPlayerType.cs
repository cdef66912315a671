/*
 * Serializable record linking a team id to a player type and a byte Order.
 */
using System;

namespace Server.Sql.Object
{
    [Serializable]
    public class SqlInfoDraftTeamPlayerType : SqlObject
    {
        public System.Nullable<System.UInt32> IdTeam;
        public System.Nullable<Player_Type> TypePlayer;
        public System.Nullable<System.Byte> Order;
    }
}
