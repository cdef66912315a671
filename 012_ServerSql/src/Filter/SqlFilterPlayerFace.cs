namespace Server.Sql.Filter
{
    using System;

    /// <summary>
    /// Filter of the player faces: the face of one player, or the faces no player holds yet.
    /// </summary>
    [Serializable]
    public class SqlFilterPlayerFace : SqlFilter
    {
        public ulong? IdPlayer;
        public bool IdPlayerIsNull;

        public override string GetFilter()
        {
            string query = base.GetFilter();

            if (IdPlayer != null)
                query += " AND IdPlayer = " + IdPlayer.Value + " ";
            if (IdPlayerIsNull)
                query += " AND IdPlayer IS NULL ";

            return query;
        }
    }
}
