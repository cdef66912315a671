/*
 * Builds query filter text for player stat aggregates. It starts from the inherited filter and
 * appends one AND clause for each nullable field that is set, always in the same fixed order.
 * Unset fields add nothing, and enum fields are written as their integer value.
 */
using System;
using Server.Sql.Tool.Stat;

namespace Server.Sql.Filter
{
    public class SqlFilterStatAgrPlayer : SqlFilter
    {

        public System.Nullable<UInt64> IdPlayer;
        public System.Nullable<TypeLeague> League;
        public System.Nullable<UInt32> Season;
        public System.Nullable<UInt64> IdTeam;
        public System.Nullable<UInt32> Start;
        public System.Nullable<UInt32> Count;
        public System.Nullable<SqlStatGroup> StatGroup;
        public System.Nullable<TypeMatch> TypeMatch;
        public override String GetFilter()
        {
            String filter = base.GetFilter();

            if (IdPlayer.HasValue)
                filter += " AND IdPlayer = " + IdPlayer + " ";

            if (League.HasValue)
                filter += " AND League = " + (int)League.Value + " ";

            if (Season.HasValue)
                filter += " AND Season = " + Season + " ";

            if (IdTeam.HasValue)
                filter += " AND IdTeam = " + IdTeam + " ";

            if (StatGroup.HasValue)
                filter += " AND StatGroup = " + (int)StatGroup.Value + " ";

            // Needs both Start and Count; with only one of them set, no rank clause is added. The
            // range spans Count ranks from Start, so Start 11 and Count 10 give Rank BETWEEN '11'
            // AND '20'.
            if (Start.HasValue && Count.HasValue)
                filter += " AND Rank BETWEEN '" + Start.Value + "' AND '" + (Start.Value+Count.Value-1) + "'";

            // Unlike League and StatGroup, the integer here is written inside quotes.
            if (TypeMatch.HasValue)
                filter += " AND TypeMatch =  '" + (int)TypeMatch.Value + "' ";


            return filter;

        }

        public SqlFilterStatAgrPlayer()
        {
        }
    }
}
