namespace Server.Sql.Filter
{
    using System;

    /// <summary>
    /// Filter of SqlTableStatsJoin: the action stats of a world, league and season's matches, for
    /// the players of one position group.
    /// </summary>
    [Serializable]
    public class SqlFilterStatsJoin : SqlFilter
    {
        public ulong? IdWorld;
        public TypeLeague? TypeLeague;
        public uint? Season;
        public TypePlayerGroup? TypePlayerGroup;

        public override string GetFilter()
        {
            string query = Id != null ? " StatAction.ID = " + Id + " " : " 0 = 0 ";
            if (IdWorld != null)
                query += " AND StatMatch.IdWorld = " + IdWorld.Value + " ";
            if (TypeLeague != null)
                query += " AND StatMatch.TypeLeague = " + (byte)TypeLeague.Value + " ";
            if (Season != null)
                query += " AND StatMatch.Season = " + Season.Value + " ";
            if (TypePlayerGroup != null)
                query += " AND Player_Type.IdPlayer_Type_Group = " + (byte)TypePlayerGroup.Value + " ";
            return query;
        }

        public override string GetOrderBy()
        {
            return "StatAction.ID ";
        }
    }
}
