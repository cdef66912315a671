/*
 * Builds the WHERE text for StatAgrTeam reads: it starts from the base filter and appends one AND
 * condition per set field, in a fixed order.
 */
namespace Server.Sql.Filter
{
    /// <summary>
    /// Filters StatAgrTeam rows by team, season, match type and league. Null fields add nothing.
    /// </summary>
    public class SqlFilterStatAgrTeam : SqlFilter
    {
        public ulong? IdTeam;
        public uint? Season;
        public TypeMatch? TypeMatch;
        public TypeLeague? TypeLeague;

        public override string GetFilter()
        {
            string filter = base.GetFilter();
            if (IdTeam != null)
                filter += " AND IdTeam = " + IdTeam + " ";
            if (Season != null)
                filter += " AND Season = " + Season + " ";
            // Enum fields are written as their integer value. For example, IdTeam 42 with Season 3
            // appends " AND IdTeam = 42  AND Season = 3 ".
            if (TypeMatch != null)
                filter += " AND TypeMatch = " + (int)TypeMatch.Value + " ";
            if (TypeLeague != null)
                filter += " AND TypeLeague = " + (int)TypeLeague.Value + " ";
            return filter;
        }
    }
}
