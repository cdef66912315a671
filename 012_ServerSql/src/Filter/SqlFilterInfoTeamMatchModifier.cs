/*
 * Adds an IdTeam equality to the base filter when one is set; with IdTeam null the base filter
 * text is returned unchanged.
 */
namespace Server.Sql.Filter
{
    public class SqlFilterInfoTeamMatchModifier : SqlFilter
    {
        public uint? IdTeam;
    
        public SqlFilterInfoTeamMatchModifier() 
        {
            IdTeam = null;
           
        }

        public override string GetFilter()
        {
            string s = base.GetFilter();

            if (IdTeam != null)
            {
                s += " AND IdTeam = " + IdTeam + " ";
            }

            return s;
        }
    }
    
}
