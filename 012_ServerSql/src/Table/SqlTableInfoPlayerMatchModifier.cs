/*
 * Maps the match modifiers attached to a team's players. Inserts write IdTeam, IdPlayer and the
 * modifier's int value. Selects go through GetSelectQuery, which lists both tables and leaves the
 * join condition to the filter. BindRecord reads back the four columns that this query selects.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using Server.Sql.Filter;
using Server.Sql.Object;

namespace Server.Sql.Table
{
    /// <summary>
    /// Maps InfoPlayerMatchModifier rows to SqlInfoPlayerMatchModifier. SqlFilterInfoPlayerMatchModifier
    /// joins TablePlayer, so the select names it too.
    /// </summary>
    public class SqlTableInfoPlayerMatchModifier : SqlTable
    {
        public SqlTableInfoPlayerMatchModifier() { }
        public SqlTableInfoPlayerMatchModifier(SqlHandler sqlHandler) { SetSqlHandler(sqlHandler); }
        public override List<string> GetUpdateField(SqlObject sqlObject) { throw new NotImplementedException(); }
        public override List<string> GetUpdateValue(SqlObject sqlObject) { throw new NotImplementedException(); }
        public override string GetTableName() { return "InfoPlayerMatchModifier"; }
        public override string GetField() { return "  IdTeam, IdPlayer, TypeMatchModifier "; }
        public override string GetTableField() { return GetField(); }

        protected override string GetValue(SqlObject sqlObject)
        {
            SqlInfoPlayerMatchModifier info = sqlObject as SqlInfoPlayerMatchModifier;
            // The modifier enum is stored as its int value, which BindRecord casts back to
            // TypeMatchModifier.
            return "  " + info.IdTeam + ", " + info.IdPlayer + ", " + (int)info.TypeMatchModifier + " ";
        }

        protected override string GetSelectQuery(SqlFilter sqlFilter)
        {
            // Every column is qualified with InfoPlayerMatchModifier, so only its own columns are
            // read from the two-table result, in the order BindRecord expects.
            string query = " SELECT InfoPlayerMatchModifier.ID, InfoPlayerMatchModifier.IdTeam, InfoPlayerMatchModifier.IdPlayer, InfoPlayerMatchModifier.TypeMatchModifier";
            // Listing both tables with a comma is a cross join: unless sqlFilter.GetFilter() links
            // the two tables, each modifier comes back once for every TablePlayer row.
            query += " FROM InfoPlayerMatchModifier, TablePlayer";
            query += " WHERE " + sqlFilter.GetFilter() + " ";
            query += " ORDER BY " + sqlFilter.GetOrderBy() + " ;";
            return query;
        }

        public override SqlObject BindRecord(DbDataRecord dbDataRecord)
        {
            SqlInfoPlayerMatchModifier info = new SqlInfoPlayerMatchModifier();
            int i = 0;
            info.Id = Convert.ToUInt64(dbDataRecord[i++]);
            info.IdTeam = Convert.ToUInt32(dbDataRecord[i++]);
            info.IdPlayer = Convert.ToUInt64(dbDataRecord[i++]);
            info.TypeMatchModifier = (TypeMatchModifier)Convert.ToInt32(dbDataRecord[i++]);
            return info;
        }

        public override SqlDictionary GetDictionary() { return new SqlDictionaryInfoPlayerMatchModifier(); }
    }
}
