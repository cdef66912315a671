/*
 * Extends the base filter text with equality conditions on team, player and scout type, each added
 * only when its field has a value.
 */
using System;

namespace Server.Sql.Filter
{
    [Serializable]
    public class SqlFilterTeamShortList : SqlFilter
    {
        public ulong? IdTeam;

        public ulong? IdPlayer;

        public TypeScout? TypeScout;

        public override string GetFilter()
        {
            string sReq = base.GetFilter();

            if(IdTeam.HasValue)
                sReq += " AND IdTeam = " + IdTeam + " ";

            if (IdPlayer.HasValue)
                sReq += " AND IdPlayer = " + IdPlayer + " ";

            if (TypeScout.HasValue)
                sReq += " AND TypeScout = " + (byte) TypeScout + " ";
            
            return sReq;
        }
    }
}
