/*
 * Builds the WHERE text for player game knowledge queries: each set field appends an AND clause to
 * the base filter, and rows sort by their ID.
 */
using Server.Sql.Object;

namespace Server.Sql.Filter
{
    public class SqlFilterPlayerGameKnowledge : SqlFilter
    {
        public uint? IdTeam;
        public ulong? IdPlayer;
        public uint? IdGame;

        public override string GetFilter()
        {
            string filter = base.GetFilter();
            if (IdTeam != null)
            {
                // Filtering by team also links each knowledge row to its player, so the query must
                // list TablePlayer in its FROM part for this clause to run.
                filter += " AND TablePlayer.IdTeam = " + IdTeam + "  AND TablePlayerGameKnowledge.IdPlayer = TablePlayer.ID";
            }
            if (IdPlayer != null)
            {
                filter += " AND TablePlayerGameKnowledge.IdPlayer = " + IdPlayer + " ";
            }
            if (IdGame != null)
            {
                filter += " AND TablePlayerGameKnowledge.IdGame = " + IdGame + " ";
            }
            return filter;
        }

        public override string GetOrderBy()
        {
            return " TablePlayerGameKnowledge.ID ";
        }
    }
}
