namespace Server.Sql.Filter
{
    /// <summary>
    /// Filters the plays of SqlTableStatGame by their quarter, or by the league, season and week
    /// of their match. A day is turned into the stored week as SqlTableStatGame reads it back:
    /// pre-season days (up to 7) are five above their week, the others seven.
    /// </summary>
    public class SqlFilterStatGame : SqlFilter
    {
        public uint? IdStatQuarter;
        public TypeLeague? TypeLeague;
        public ushort? Season;
        public TypeDay? Week;

        public override string GetFilter()
        {
            string filter = Id != null ? " StatGame.ID = " + Id + " " : base.GetFilter();
            if (IdStatQuarter != null)
                filter += " AND IdStatQuarter = " + IdStatQuarter + " ";
            if (TypeLeague != null)
                filter += " AND StatMatch.TypeLeague = " + (int)TypeLeague.Value + " ";
            if (Season != null)
                filter += " AND StatMatch.Season = " + Season + " ";
            if (Week != null)
            {
                byte day = (byte)Week.Value;
                filter += " AND StatMatch.Week = " + (day - (day <= 7 ? 5 : 7))
                    + " AND StatMatch.TypeMatch " + (day <= 7 ? "= " : "<> ") + (int)Server.Sql.TypeMatch.PRE_SEASON + " ";
            }
            return filter;
        }

        public override string GetOrderBy()
        {
            return " StatGame.ID ";
        }
    }
}
