using System.Collections.Generic;
using System.Data.Common;
using Server.Sql.Filter;
using Server.Sql.Object;
using Server.Sql.Table;

namespace Server.Sql.Join
{
    /// <summary>
    /// Reads players with the rows of the joins added to it: each join adds its columns after the
    /// player's and its JOIN clause, and binds its row onto the SqlPlayerJoin in the order the
    /// joins were added.
    /// </summary>
    public class SqlTablePlayerJoin : SqlTablePlayer
    {
        private readonly List<ISqlJoinPlayer> _joins = new List<ISqlJoinPlayer>();

        public SqlTablePlayerJoin()
        {
        }

        public SqlTablePlayerJoin(SqlHandler sqlHandler) : base(sqlHandler)
        {
        }

        public void AddJoin<T>(T join) where T : ISqlJoinPlayer
        {
            _joins.Add(join);
        }

        protected override string GetSelectQuery(SqlFilter sqlFilter, bool forUpdate)
        {
            string query = " SELECT " + GetTableName() + ".ID, " + GetTableField();
            foreach (ISqlJoinPlayer join in _joins)
                query += join.GetTableField();
            query += " FROM " + GetTableName();
            foreach (ISqlJoinPlayer join in _joins)
                query += join.GetJoin(GetTableName());
            query += " WHERE " + sqlFilter.GetFilter();
            query += " ORDER BY " + sqlFilter.GetOrderBy();
            if (forUpdate)
                query += " FOR UPDATE";
            return query + " ;";
        }

        public override SqlObject BindRecord(DbDataRecord dbDataRecord)
        {
            int i = 0;
            SqlPlayerJoin player = new SqlPlayerJoin();
            BindRecord(dbDataRecord, player, ref i);
            foreach (ISqlJoinPlayer join in _joins)
                join.BindRecord(dbDataRecord, player, ref i);
            return player;
        }

        public override SqlDictionary GetDictionary()
        {
            return new SqlDictionaryPlayerJoin();
        }
    }
}
