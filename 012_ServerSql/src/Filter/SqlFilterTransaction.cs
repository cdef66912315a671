/*
 * Builds the WHERE and ORDER BY text for transaction reads. It starts from an id condition or an
 * always-true one, then appends one AND condition per set field.
 */
namespace Server.Sql.Filter
{
    using System;

    /// <summary>
    /// Filter of TableTransaction by world, team, player, kind and season. The select joins
    /// TablePlayer and TableTeam, so every column is qualified with TableTransaction.
    /// </summary>
    [Serializable]
    public class SqlFilterTransaction : SqlFilter
    {
        public ulong? IdWorld;
        public ulong? IdTeam;
        public ulong? IdPlayer;
        public TypeTransaction? TypeTransaction;
        public ushort? Season;

        public override string GetFilter()
        {
            // With no Id, " 0 = 0 " matches every row, so each later clause can begin with AND.
            // For example, setting only IdTeam 7 gives " 0 = 0  AND TableTransaction.IdTeam = 7 ".
            string query = Id != null ? " TableTransaction.ID = " + Id + " " : " 0 = 0 ";

            if (IdWorld != null)
                query += " AND TableTransaction.IdWorld = " + IdWorld.Value + " ";
            if (IdTeam != null)
                query += " AND TableTransaction.IdTeam = " + IdTeam.Value + " ";
            if (IdPlayer != null)
                query += " AND TableTransaction.IdPlayer = " + IdPlayer.Value + " ";
            // The kind is compared as its integer enum value.
            if (TypeTransaction != null)
                query += " AND TableTransaction.TypeTransaction = " + (int)TypeTransaction.Value + " ";
            if (Season != null)
                query += " AND TableTransaction.Season = " + Season.Value + " ";

            return query;
        }

        public override string GetOrderBy()
        {
            return "ID ";
        }
    }
}
