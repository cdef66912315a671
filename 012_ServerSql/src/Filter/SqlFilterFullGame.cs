namespace Server.Sql.Filter
{
    using System;

    /// <summary>
    /// Filter of SqlJoinGame (Game, Formation, Game_Type and InfoGameClass), so every column is
    /// qualified with its table.
    /// </summary>
    [Serializable]
    public class SqlFilterFullGame : SqlFilter
    {
        public ulong? IdGameTypeGroup;

        public override string GetFilter()
        {
            string query = Id != null ? " Game.ID = " + Id + " " : " 0 = 0 ";

            if (IdGameTypeGroup != null)
                query += " AND Game_Type.idGame_Type_Group = " + IdGameTypeGroup.Value + " ";

            return query;
        }

        public override string GetOrderBy()
        {
            return "Game.ID ";
        }
    }
}
