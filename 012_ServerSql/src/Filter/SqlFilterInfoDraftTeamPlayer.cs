/*
 * Builds the WHERE text for draft team-player rows. It appends an equality to the base filter for
 * each of IdTeam, IdPlayer and Order that is set, and orders the results by Number.
 */
namespace Server.Sql.Filter
{
    public class SqlFilterInfoDraftTeamPlayer : SqlFilter
    {
        public ulong? IdTeam;
        public ulong? IdPlayer;
        public int? Order;

        public SqlFilterInfoDraftTeamPlayer() 
        {
            IdTeam = null;
            IdPlayer = null;
            Order = null;
        }

        public override string GetFilter()
        {
            string s = base.GetFilter();

            if (IdTeam != null)
            {
                s += " AND IdTeam = " + IdTeam + " ";
            }

            if(IdPlayer !=null)
            {
                s += " AND IdPlayer = " + IdPlayer + " ";
            }
            // Order maps onto the Number column, so an Order of 3 appends " AND Number = 3 ".
            if (Order != null)
            {
                s += " AND Number = " + Order + " ";
            }

            return s;
        }

        public override string GetOrderBy()
        {
            return " Number ";
        }

    }
}
