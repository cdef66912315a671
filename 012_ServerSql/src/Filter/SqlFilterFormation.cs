/*
 * Extends the inherited filter text with one optional condition: when idTypeBonusAssitant has a
 * value, the enum is cast to int and appended as an AND equality clause.
 */
using System;
using Server.Sql.Object;
using Server.Sql.Tool.Stat;

namespace Server.Sql.Filter
{
    public class SqlFilterFormation : SqlFilter
    {
        public System.Nullable<TypeBonusAssitant> idTypeBonusAssitant;

        public SqlFilterFormation()
		{
			idTypeBonusAssitant = null;
		}

        public override String GetFilter()
        {
            String filter = base.GetFilter();
            {
            if(idTypeBonusAssitant.HasValue)
                filter += " AND idTypeBonusAssitant = " + (int)idTypeBonusAssitant+ " ";
            }
            return filter;
        }
    }
}
