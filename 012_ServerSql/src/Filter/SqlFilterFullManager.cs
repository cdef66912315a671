/*
 * Builds the WHERE text for manager queries joined with their team. An Id matches TableManager.ID;
 * without one, " 0 = 0 " keeps the text valid so that every later AND clause can still be
 * appended.
 */
namespace Server.Sql.Filter
{
    using System;

    /// <summary>
    /// Filter of SqlTableFullManager (TableManager joined with TableTeam), so every column is
    /// qualified with its table.
    /// </summary>
    [Serializable]
    public class SqlFilterFullManager : SqlFilter
    {
        public ulong? IdAccount;
        public ulong? IdWorld;
        public TypeLeague? TypeLeague;

        public override string GetFilter()
        {
            string query = Id != null ? " TableManager.ID = " + Id + " " : " 0 = 0 ";

            if (IdAccount != null)
                query += " AND TableManager.IdAccount = " + IdAccount.Value + " ";
            if (IdWorld != null)
                query += " AND TableManager.IdWorld = " + IdWorld.Value + " ";
            // League is the only criterion read from the team table, not the manager table.
            if (TypeLeague != null)
                query += " AND TableTeam.TypeLeague = " + (byte)TypeLeague.Value + " ";

            return query;
        }

        public override string GetOrderBy()
        {
            // Qualified so that the joined team's ID cannot make the column ambiguous.
            return "TableManager.ID ";
        }
    }
}
