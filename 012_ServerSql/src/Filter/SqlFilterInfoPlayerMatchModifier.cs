/*
 * Extends the base filter for InfoPlayerMatchModifier rows joined with TablePlayer, can restrict
 * them to one team, and sorts them by IdPlayer.
 */
namespace Server.Sql.Filter
{
    public class SqlFilterInfoPlayerMatchModifier : SqlFilter
    {
        public uint? IdTeam;

        public SqlFilterInfoPlayerMatchModifier() 
        {
            IdTeam = null;
        }

        public override string GetFilter()
        {
            string s = base.GetFilter();

            if (IdTeam != null)
            {
                s += " AND InfoPlayerMatchModifier.IdTeam = " + IdTeam.Value + " ";
            }

            // Added in every case, so the query that uses this filter must have both tables in its
            // FROM clause.
            s += " AND InfoPlayerMatchModifier.IdPlayer = TablePlayer.ID";
           
            return s;
        }

        public override string GetOrderBy()
        {
            return " IdPlayer";
        }
    }
}
