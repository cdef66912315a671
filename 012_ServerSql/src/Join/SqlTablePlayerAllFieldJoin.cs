using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using Server.Sql.Filter;
using Server.Sql.Object;
using Server.Sql.Table;

namespace Server.Sql.Join
{
    /// <summary>
    /// Player table with all its fields whose SELECT can be extended with registered player joins;
    /// each join contributes both columns and binding, in list order, onto a SqlPlayerAllFieldJoin.
    /// </summary>
    public class SqlTablePlayerAllFieldJoin : SqlTablePlayerAllField
    {
        private readonly List<ISqlJoinPlayer> _joins = new List<ISqlJoinPlayer>();

        public SqlTablePlayerAllFieldJoin()
        {
        }

        public SqlTablePlayerAllFieldJoin(SqlHandler sqlHandler) : base(sqlHandler)
        {
        }

        public void AddJoin<T>(T join) where T : ISqlJoinPlayer
        {
            // One join of each type, as SqlTableDraftRoundJoin keeps them.
            if (_joins.FirstOrDefault(sqlJoin => sqlJoin.GetType() == typeof(T)) == null)
            {
                _joins.Add(join);
            }
        }

        public override SqlObject BindRecord(DbDataRecord dbDataRecord)
        {
            var player = new SqlPlayerAllFieldJoin();
            var index = 0;
            BindRecord(dbDataRecord, player, ref index);
            foreach (var sqlJoin in _joins)
            {
                // SqlJoinPlayerGroup binds the group onto a SqlPlayerJoin only: read it here.
                if (sqlJoin is SqlJoinPlayerGroup && !dbDataRecord.IsDBNull(index))
                    player.TypePlayerGroup = (TypePlayerGroup)Convert.ToByte(dbDataRecord[index]);
                sqlJoin.BindRecord(dbDataRecord, player, ref index);
            }
            return player;
        }

        public override SqlDictionary GetDictionary()
        {
            return new SqlDictionary<SqlPlayerAllFieldJoin>();
        }

        protected override string GetSelectQuery(SqlFilter sqlFilter)
        {
            var strReturn = " SELECT " + GetTableName() + ".ID,";
            strReturn += GetTableField();
            foreach (var sqlJoin in _joins)
            {
                strReturn += sqlJoin.GetTableField();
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
