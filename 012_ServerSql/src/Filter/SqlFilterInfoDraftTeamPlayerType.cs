/*
 * Builds the WHERE text and sort order for queries on draft team player types. Each optional field
 * that is set adds one AND clause after the base filter: IdTeam tests the IdTeam column and Order
 * tests the Number column. Results are always sorted by Number.
 */
using System;

namespace Server.Sql.Filter
{
    public class SqlFilterInfoDraftTeamPlayerType: SqlFilter
    {
        public UInt64? IdTeam;
        public byte? Order;

        public SqlFilterInfoDraftTeamPlayerType()
        {
            this.IdTeam    =   null;
            this.Order      =   null;
        }

        public override string GetFilter()
        {
            string strReturn = base.GetFilter();
            if (IdTeam != null)
            {
                strReturn += " AND IdTeam = " + IdTeam + " ";
            }
            if (Order != null)
            {
                strReturn += " AND Number = " + Order + " ";
            }           
            return (strReturn);
        }

        public override string GetOrderBy()
        {
            string strReturn = " Number ";
            return (strReturn);
        }
    }
}
