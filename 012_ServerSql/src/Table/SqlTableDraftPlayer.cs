using Server.Sql.Object;

namespace Server.Sql.Table
{
    /// <summary>
    /// The players offered in the draft, read from TablePlayer as SqlTablePlayer reads them.
    /// </summary>
    public class SqlTableDraftPlayer : SqlTablePlayer
    {
        public SqlTableDraftPlayer() { }
        public SqlTableDraftPlayer(SqlHandler sqlHandler) { SetSqlHandler(sqlHandler); }

        public override SqlDictionary GetDictionary() { return new SqlDictionaryDraftPlayer(); }
    }
}
