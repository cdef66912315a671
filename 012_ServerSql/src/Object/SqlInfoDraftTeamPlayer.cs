/*
 * Plain record pairing a team id, a player id and an order byte, all nullable.
 */
using System;

namespace Server.Sql.Object
{
    [Serializable]
    public class SqlInfoDraftTeamPlayer : SqlObject
    {
        public UInt32? IdTeam;
        public UInt64? IdPlayer;
        public byte? Order;
    }
}
