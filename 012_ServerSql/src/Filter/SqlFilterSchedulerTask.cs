/*
 * Narrows scheduler task queries by appending one equality clause to the base filter for each
 * field that is set, while fields left null add nothing. The columns are unqualified, so the query
 * should read from a single table that has them. Rows come back by season, day and hour, then by
 * task type and league.
 */
using Server.Sql.Object;

namespace Server.Sql.Filter
{
    public class SqlFilterSchedulerTask : SqlFilter
    {
        public ulong? IdWorld;

        public uint? Season;

        public TypeDay? Day;

        public uint? Hour;

        public TypeStatus? TypeStatus;

        public TypeTask? TypeTask;

        public TypeLeague? TypeLeague;

        /// <summary>
        /// Starting every field at null means a fresh filter adds no clause beyond the base one.
        /// </summary>
        public SqlFilterSchedulerTask()
        {
            IdWorld = null;
            Season = null;
            Day = null;
            Hour = null;
            TypeStatus = null;
            TypeTask = null;
            TypeLeague = null;
        }

        public override string GetFilter()
        {
            string filter = base.GetFilter();
            if (IdWorld != null)
            {
                filter += " AND IdWorld = " + IdWorld + " ";
            }
            if (Season != null)
            {
                filter += " AND Season = " + Season + " ";
            }
            if (Day != null)
            {
                // Enum values go into the text as their integer numbers, not their names, so the
                // column must hold the enum's number.
                filter += " AND Day = " + (int)Day.Value + " ";
            }
            if (Hour != null)
            {
                filter += " AND Hour = " + Hour + " ";
            }
            if (TypeStatus != null)
            {
                filter += " AND TypeStatus = " + (int)TypeStatus.Value + " ";
            }
            if (TypeTask != null)
            {
                filter += " AND TypeTask = " + (int)TypeTask.Value + " ";
            }
            if (TypeLeague != null)
            {
                filter += " AND TypeLeague = " + (int)TypeLeague.Value + " ";
            }
            return filter;
        }

        public override string GetOrderBy()
        {
            return " Season ASC, Day ASC, Hour ASC, TypeTask ASC, TypeLeague ASC ";
        }
    }
}
