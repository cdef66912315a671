/*
 * Appends an AND equality clause to the inherited filter for each set field among IdPlayer,
 * League, Season, IdTeam and PlayerType, in that order. Unset fields are skipped, so an all-null
 * filter returns the base text unchanged.
 */
using System;
using Server.Sql.Tool.Stat;

namespace Server.Sql.Filter
{
    public class SqlFilterStatAgrPlayerMain : SqlFilter
    {

        public System.Nullable<UInt64> IdPlayer;
        public System.Nullable<TypeLeague> League;
        public System.Nullable<UInt32> Season;
        public System.Nullable<UInt64> IdTeam;
        public System.Nullable<Player_Type> PlayerType;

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

            // Written as the enum's integer value, as League is, so the comparison is against its
            // number, not its name.
            if (PlayerType.HasValue)
                filter += " AND PlayerType = " + (int)PlayerType.Value + " ";


            return filter;

        }

        public SqlFilterStatAgrPlayerMain()
        {
        }
    }
}
