/*
 * Narrows team-game queries by team id and playbook type, each only when set, by appending to the
 * base SqlFilter text.
 */
using Server.Sql.Filter;

namespace Server.Sql.Filter
{
      public class SqlFilterTeamGame : SqlFilter
    {
        public uint? IdTeam;
        public TypeGameClass? TypePlaybook;

        public SqlFilterTeamGame()
            : base()
        {
            this.IdTeam = null;
        }

        public override string GetFilter()
        {
            string query = base.GetFilter();

            if (this.IdTeam != null)
            {
                query += " AND IdTeam = " + this.IdTeam + " ";
            }
            if (TypePlaybook != null)
            {
                // The playbook enum is written as its byte value; for example, an underlying value
                // of 2 gives " AND TypePlaybook = 2 ".
                query += " AND TypePlaybook = " + (byte)TypePlaybook.Value + " ";
            }

            return query;
        }
    }
}
