/*
 * Narrows training game result queries by adding an AND clause for each set field and, when
 * GameClause is on, a link from each result to its game; results sort by player.
 */
using System;
using Server.Sql.Object;
using System.Globalization;

namespace Server.Sql.Filter
{
    [Serializable]
    public class SqlFilterTrainingGameResult : SqlFilter
    {
        public ulong? IdPlayer;
        public float? Value;
        public uint? IdTeam;

        public bool GameClause;

        public SqlFilterTrainingGameResult()
        {
            IdPlayer = null;
            Value = null;
            GameClause = false;
        }

        public override string GetFilter()
        {
            string filter = base.GetFilter();
            if (IdPlayer != null)
            {
                filter += " AND TableTrainingGameResult.IdPlayer = " + IdPlayer.Value +
                          " ";
            }
            if (Value != null)
            {
                // The invariant culture keeps a dot as decimal mark, so 2.5 is written as 2.5 and
                // never as 2,5; the match is exact equality on the stored value.
                filter += " AND TableTrainingGameResult.Value = " + Value.Value.ToString(CultureInfo.InvariantCulture) + " ";
            }
            if (IdTeam != null)
            {
                // Filtering by team goes through the player, so the query must include
                // TablePlayer.
                filter += " AND TableTrainingGameResult.IdPlayer = TablePlayer.ID AND TablePlayer.IdTeam = " + IdTeam.Value + " ";
            }
            if (GameClause)
            {
                filter += " AND TableTrainingGameResult.IdGame = Game.ID";
            }

            return filter;
        }

        public override string GetOrderBy()
        {
            return " IdPlayer";
        }
    }
}
