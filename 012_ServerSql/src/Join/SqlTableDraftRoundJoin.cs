/*
 * Builds and reads a draft round query that can carry extra joined tables. Registered joins add
 * their columns after the draft round columns and their join text after FROM. On reading, the
 * draft round columns are bound first, and then each join reads from the same advancing index, so
 * the join list order must match in both steps.
 */
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using Server.Sql.Filter;
using Server.Sql.Object;
using Server.Sql.Table;

namespace Server.Sql.Join
{
    public sealed class SqlTableDraftRoundJoin : SqlTableDraftRound
    {
        private List<ISqlJoinDraft> _joins;

        public SqlTableDraftRoundJoin()
        {
            _joins = new List<ISqlJoinDraft>();
        }

        public SqlTableDraftRoundJoin(SqlHandler sqlHandler) : base(sqlHandler)
        {
            _joins = new List<ISqlJoinDraft>();
        }

        public void AddJoin<T>(T join) where T : ISqlJoinDraft
        {
            // Compares each stored join's runtime type with T, so a second join of the same
            // concrete type is ignored.
            if (_joins.FirstOrDefault(sqlJoin => sqlJoin.GetType() == typeof(T)) == null)
            {
                _joins.Add(join);
            }
        }

        public override SqlObject BindRecord(DbDataRecord dbDataRecord)
        {
            var sqlDraftRoundJoin = new SqlDraftRoundJoin();
            var index = 0;
            // The draft round columns start at column 0; afterwards index points to the first
            // joined column.
            BindRecord(dbDataRecord, sqlDraftRoundJoin, ref index);
            foreach (var sqlJoin in _joins)
            {
                sqlJoin.BindRecord(dbDataRecord, sqlDraftRoundJoin, ref index);
            }
            return sqlDraftRoundJoin;
        }

        public override SqlDictionary GetDictionary()
        {
            return new SqlDictionaryDraftRoundJoin();
        }

        protected override string GetSelectQuery(SqlFilter sqlFilter)
        {
            var strReturn = "";
            strReturn += " SELECT " + GetTableName() + ".ID,";
            strReturn += GetTableField();

            foreach (var sqlJoin in _joins)
            {
                strReturn += sqlJoin.GetField();
            }

            strReturn += " FROM " + GetTableName();
            foreach (var sqlJoin in _joins)
            {
                strReturn += sqlJoin.GetJoin(GetTableName());
            }
            strReturn += " WHERE " + sqlFilter.GetFilter() + " ";
            strReturn += " ORDER BY " + sqlFilter.GetOrderBy() + " ";
            strReturn += " ;";
            return strReturn;
        }
    }
}
