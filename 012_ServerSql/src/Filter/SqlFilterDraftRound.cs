namespace Server.Sql.Filter
{
    using System;

    /// <summary>
    /// Filter of TableDraftRound. Lap keeps the rounds up to that lap; IdPlayer 0 keeps the
    /// rounds no player was picked in yet (their IdPlayer is NULL).
    /// </summary>
    [Serializable]
    public class SqlFilterDraftRound : SqlFilter
    {
        public ulong? IdWorld;
        public uint? Season;
        public TypeLeague? TypeLeague;
        public ushort? Lap;
        public ulong? IdPlayer;

        public override string GetFilter()
        {
            string query = base.GetFilter();

            if (IdWorld != null)
                query += " AND TableDraftRound.IdWorld = " + IdWorld.Value + " ";
            if (Season != null)
                query += " AND TableDraftRound.Season = " + Season.Value + " ";
            if (TypeLeague != null)
                query += " AND TableDraftRound.TypeLeague = " + (byte)TypeLeague.Value + " ";
            if (Lap != null)
                query += " AND TableDraftRound.Lap <= " + Lap.Value + " ";
            if (IdPlayer == 0)
                query += " AND TableDraftRound.IdPlayer IS NULL ";
            else if (IdPlayer != null)
                query += " AND TableDraftRound.IdPlayer = " + IdPlayer.Value + " ";

            return query;
        }

        /// <summary>
        /// Qualified, as SqlTableDraftRoundJoin joins players and teams, which have an ID too.
        /// </summary>
        public override string GetOrderBy()
        {
            return " TableDraftRound.ID ";
        }
    }
}
