using System;
using System.Collections.Generic;
using System.Linq;
using Server.Sql.Object;

namespace Server.Sql.Join
{
    /// <summary>
    /// A player with the rows the ISqlJoinPlayer joins bound onto it, fetched back by type.
    /// </summary>
    [Serializable]
    public partial class SqlPlayerJoin : SqlPlayer, IObjectJoin
    {
        public List<SqlObject> SqlObjectJoin { get; private set; }

        public SqlPlayerJoin()
        {
            SqlObjectJoin = new List<SqlObject>();
        }

        public void AddJoin(SqlObject obj)
        {
            SqlObjectJoin.Add(obj);
        }

        /// <summary>The first joined row of type U, or null when none was joined.</summary>
        public U GetJoin<U>() where U : SqlObject
        {
            return SqlObjectJoin.OfType<U>().FirstOrDefault();
        }
    }
}
