using System;
using System.Collections.Generic;
using System.Linq;
using Server.Sql.Object;

namespace Server.Sql.Join
{
    /// <summary>
    /// A player with its base and potential values (SqlPlayerAllField) and the rows the
    /// ISqlJoinPlayer joins of SqlTablePlayerAllFieldJoin bound onto it, fetched back by type.
    /// </summary>
    [Serializable]
    public class SqlPlayerAllFieldJoin : SqlPlayerAllField, IObjectJoin
    {
        public List<SqlObject> SqlObjectJoin { get; private set; }

        /// <summary>The player's position group, bound when SqlJoinPlayerGroup is joined.</summary>
        public TypePlayerGroup? TypePlayerGroup;

        public SqlPlayerAllFieldJoin()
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
