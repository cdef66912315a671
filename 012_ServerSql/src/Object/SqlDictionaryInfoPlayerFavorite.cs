using System;

namespace Server.Sql.Object
{
    /// <summary>
    /// Typed collection of a team's favourite players.
    /// </summary>
    [Serializable()]
    public class SqlDictionaryInfoPlayerFavorite : SqlDictionary<SqlInfoPlayerFavorite>
    {
        public SqlDictionaryInfoPlayerFavorite() {}
    }
}
