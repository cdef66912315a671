/*
 * Filters aggregated player leader stats by league, season, leader type and match type, each
 * appended only when set. It sorts by Rank ascending, so the first-ranked row comes first.
 */
namespace Server.Sql.Filter
{
    public class SqlFilterStatAgrLeaderPlayer : SqlFilter
    {
        public TypeLeague? League;
        public uint? Season;
        public TypeLeaderPlayer? TypeLeaderPlayer;
        public TypeMatch? TypeMatch;
        /// <summary>
        /// Enum criteria are written as their integer values: a League whose value is 2 appends "
        /// AND League = 2 ".
        /// </summary>
        public override string GetFilter()
        {
            string s = base.GetFilter();

            if(League != null)
            {
                s += " AND League = " + (int)League + " ";
            }

            if(Season != null)
            {
                s += " AND Season = " + Season + " ";
            }
            if(TypeLeaderPlayer != null)
            {
                s += " AND TypeLeaderPlayer = " + (int)TypeLeaderPlayer + " ";
            }

            if (TypeMatch != null)
            {
                s += " AND TypeMatch = " + (int)TypeMatch + " ";
            }

            return s;
        }

        public override string GetOrderBy()
        {
            return "  Rank ASC ";
        }
    }
}
