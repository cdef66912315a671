/*
 * Extends the base filter with an iPart condition when Part is set. For example, Part 3 appends "
 * AND iPart = '3' ".
 */
using Server.Sql.Filter;

namespace ToolDB.Utils.Sql.Filter
{
    class SqlFilterPlayerName : SqlFilter
    {
        public byte? Part = null;

        public override string GetFilter()
        {
            string filter = base.GetFilter();

            if (Part != null)
            {
                filter += " AND iPart = '" + Part + "' ";
            }
            return filter;
        }
    }
}
