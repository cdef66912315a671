namespace Server.Sql.Filter
{
    using System;

    /// <summary>
    /// Filter of TableNews. The select joins TablePlayer, so every column, ID included, is
    /// qualified with TableNews.
    /// </summary>
    [Serializable]
    public class SqlFilterNews : SqlFilter
    {
        public ulong? IdPlayer;
        public ulong? IdWorld;
        public TypeNews? TypeNews;
        public TypeLeague? TypLeague;
        public TypeDay? Week;
        // A range of days (ToolDay deletes the news outside the days kept).
        public TypeDay? FromDay;
        public TypeDay? ToDay;

        public override string GetFilter()
        {
            string query = Id != null ? " TableNews.ID = " + Id + " " : " 0 = 0 ";

            if (IdPlayer != null)
                query += " AND TableNews.IdPlayer = " + IdPlayer.Value + " ";
            if (IdWorld != null)
                query += " AND TableNews.IdWorld = " + IdWorld.Value + " ";
            if (TypeNews != null)
                query += " AND TableNews.TypeNews = " + (byte)TypeNews.Value + " ";
            if (TypLeague != null)
                query += " AND TableNews.TypeLeague = " + (byte)TypLeague.Value + " ";
            if (Week != null)
                query += " AND TableNews.Week = " + (byte)Week.Value + " ";
            if (FromDay != null)
                query += " AND TableNews.Week >= " + (byte)FromDay.Value + " ";
            if (ToDay != null)
                query += " AND TableNews.Week <= " + (byte)ToDay.Value + " ";

            return query;
        }

        public override string GetOrderBy()
        {
            return "TableNews.ID ";
        }
    }
}
