/*
 * Narrows training queries: each set field appends an AND clause to the base filter. Team,
 * manager, training type and player are tested on TableTraining, and world and league are tested
 * on TableTeam. Enum values are cast to byte, so their numbers, not their names, go into the text.
 */
using Server.Sql.Object;

namespace Server.Sql.Filter
{
    public class SqlFilterTraining : SqlFilter
    {
        public uint? IdTeam;

        public TypeManager? TypeManager;

        public TypeTraining? TypeTraining;

        public ulong? IdPlayer;

        public ulong? IdWorld;

        public TypeLeague? TypeLeague;

        public SqlFilterTraining()
            : base()
        {
            IdTeam = null;
            TypeManager = null;
            TypeTraining = null;
            IdPlayer = null;
            IdWorld = null;
            TypeLeague = null;
        }

        public override string GetFilter()
        {
            string filter = base.GetFilter();
            if (IdTeam != null)
            {
                filter += " AND TableTraining.IdTeam = " + IdTeam.Value + " ";
            }
            if (TypeManager != null)
            {
                filter += " AND TableTraining.TypeManager = " + (byte)TypeManager.Value + " ";
            }
            if (TypeTraining != null)
            {
                // This is an equality match, so it selects only the given value.
                filter += " AND TableTraining.TypeTraining = " + (byte)TypeTraining.Value + " ";
            }
            if (IdPlayer != null)
            {
                filter += " AND TableTraining.IdPlayer = " + IdPlayer.Value + " ";
            }
            if (IdWorld != null)
            {
                // These two clauses read TableTeam, so the query must include and link that table;
                // with neither set, this filter does not refer to TableTeam.
                filter += " AND TableTeam.IdWorld = " + IdWorld;
            }
            if (TypeLeague != null)
            {
                filter += " AND TableTeam.TypeLeague = " + (byte)TypeLeague.Value;
            }
            return filter;
        }

        public override string GetOrderBy()
        {
            // The order columns are unqualified, so each must name a column found in only one
            // table of the query.
            return " IdTeam, TypeTraining, TypePlayerGroup1, IdGame, IdPlayer";
        }
    }
}
