/*
 * Narrows queries by optional player, team and game ids. Each id that has a value appends an
 * equality clause after the base SqlFilter text, and unset ids add nothing.
 */
using Server.Sql.Object;

namespace Server.Sql.Filter
{
    public class SqlFilterInfoGamePlayer : SqlFilter
    {
        public ulong? IdPlayer;
        public uint? IdTeam;
        public uint? IdGame;

        public SqlFilterInfoGamePlayer() :base()
        {
            this.IdPlayer = null;
            this.IdTeam = null;
            this.IdGame = null;
        }

        public override string GetFilter()
        {
            // Example: with only IdTeam = 7 set, the result is the base text followed by " AND
            // IdTeam = 7 ".
            string query = base.GetFilter();

            if (this.IdPlayer != null)
            {
                query += " AND IdPlayer = " + this.IdPlayer + " ";
            }
            if (this.IdTeam != null)
            {
                query += " AND IdTeam = " + this.IdTeam + " ";
            }
            if (this.IdGame != null)
            {
                query += " AND IdGame = " + this.IdGame + " ";
            }

            return query;
        }
    }
}
