/*
 * Extends the base filter text with a clause for one formation when IdFormation is set; when it is
 * null, the base text is returned unchanged.
 */
namespace SimulationServer.Sql
{
    public class SqlFilterFormationItem : Server.Sql.Filter.SqlFilter
    {
        public int? IdFormation;

        public override string GetFilter()
        {
            string strFilter = base.GetFilter();

            if (IdFormation != null)
                strFilter += "AND idFormation = " + IdFormation + " ";

            return strFilter;
        }
    }
}
