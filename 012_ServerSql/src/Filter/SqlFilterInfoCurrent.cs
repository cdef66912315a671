/*
 * Adds an IdWorld equality clause to the inherited filter text only when IdWorld is set. The
 * constructor leaves it null, so by default the base filter comes back unchanged.
 */
using System;

namespace Server.Sql.Filter
{
    public class SqlFilterInfoCurrent : SqlFilter
    {

        public System.Nullable<UInt64> IdWorld;
        public SqlFilterInfoCurrent()

        {
            IdWorld = null;
        }


        public override String GetFilter()
        {
            String filter = base.GetFilter();
            {

                if (IdWorld.HasValue)
                    filter += " AND IdWorld = " + IdWorld + " ";
            }
            return filter;
        }
    }
}
