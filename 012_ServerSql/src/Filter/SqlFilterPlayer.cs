/*
 * Builds the WHERE text for player queries. An Id replaces the base filter with a TablePlayer.ID
 * match. Each non-null field then appends one AND clause on a TablePlayer column. Enum fields are
 * written as their byte number and bool fields as 1 or 0. For example, IdTeam = 5 with Signed =
 * true appends " AND TablePlayer.IdTeam = 5 " and then " AND TablePlayer.Signed = 1 ".
 */
namespace Server.Sql.Filter
{
    /// <summary>
    /// Filters TablePlayer rows; the columns are qualified so that joined queries can use it too.
    /// Null fields add nothing.
    /// </summary>
    public partial class SqlFilterPlayer : SqlFilter
    {
        public ulong? IdWorld;
        public TypeLeague? League;
        public ulong? IdTeam;
        public ulong? IdTeamPrevious;
        public Player_Type? IdPlayerType;
        public byte? Titular;
        public bool? Signed;
        public byte? Year;
        public byte? Affinity;
        public byte? AffinityOld;
        public bool? RefuseToPlay;

        public override string GetFilter()
        {
            // When an Id is set, the base filter text is not used at all.
            string filter = Id != null ? " TablePlayer.ID = " + Id + " " : base.GetFilter();

            if (IdWorld != null)
                filter += " AND TablePlayer.IdWorld = " + IdWorld + " ";
            if (League != null)
                filter += " AND TablePlayer.TypeLeague = " + (byte)League.Value + " ";
            if (IdTeam != null)
                filter += " AND TablePlayer.IdTeam = " + IdTeam + " ";
            if (IdTeamPrevious != null)
                filter += " AND TablePlayer.IdTeamPrevious = " + IdTeamPrevious + " ";
            if (IdPlayerType != null)
                filter += " AND TablePlayer.IdPlayerType = " + (byte)IdPlayerType.Value + " ";
            // Titular is a number rather than a flag and is written as is.
            if (Titular != null)
                filter += " AND TablePlayer.Titular = " + Titular + " ";
            if (Signed != null)
                filter += " AND TablePlayer.Signed = " + (Signed.Value ? 1 : 0) + " ";
            if (Year != null)
                filter += " AND TablePlayer.Year = " + Year + " ";
            if (Affinity != null)
                filter += " AND TablePlayer.Affinity = " + Affinity + " ";
            if (AffinityOld != null)
                filter += " AND TablePlayer.AffinityOld = " + AffinityOld + " ";
            if (RefuseToPlay != null)
                filter += " AND TablePlayer.RefuseToPlay = " + (RefuseToPlay.Value ? 1 : 0) + " ";

            return filter;
        }

        /// <summary>
        /// Rows come in TablePlayer.ID order whatever criteria are set.
        /// </summary>
        public override string GetOrderBy()
        {
            return " TablePlayer.ID ";
        }
    }
}
