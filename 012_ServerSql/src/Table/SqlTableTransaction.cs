/*
 * Maps transfer records between SqlTransaction objects and the TableTransaction table by building
 * SQL text and reading result rows back. Each override of SqlTable supplies one piece: column
 * lists, insert values, the set of fields that have values, and a full select query. The select
 * query returns ID first, then the seven transaction columns, then player and team columns from
 * two left joins. BindRecord reads them back by position in that exact order, so any change to
 * column order in GetTableField or GetSelectQuery must be matched there.
 */
namespace Server.Sql.Table
{
    using Server.Sql.Filter;
    using Server.Sql.Object;
    using System;
    using System.Collections.Generic;
    using System.Data.Common;

    public class SqlTableTransaction : SqlTable
    {
        public SqlTableTransaction()
        {
        }

        public SqlTableTransaction(SqlHandler sqlHandler)
        {
            base.SetSqlHandler(sqlHandler);
        }

        /// <summary>
        /// Column list for inserts; its seven names must line up position by position with the
        /// values GetValue produces.
        /// </summary>
        public override string GetField()
        {
            string str = "IdWorld ";
            str = str + ",IdTeam ";
            str = str + ",IdPlayer ";
            str = str + ",TypeTransaction ";
            str = str + ",Season ";
            str = str + ",Day ";
            return (str + ",ContractLength ");
        }

        /// <summary>
        /// Emits a "name = value" pair only for each field that has a value, each pair starting
        /// with a comma. For example, IdWorld 3 and Day 12 give ", IdWorld = 3, Day = 12", and an
        /// object with nothing set gives an empty string.
        /// </summary>
        protected override string GetFieldValue(SqlObject sqlObject)
        {
            SqlTransaction transaction = sqlObject as SqlTransaction;
            string fieldValues = "";
            if (transaction.IdWorld.HasValue)
            {
                fieldValues = fieldValues + ", IdWorld = " + transaction.IdWorld.Value;
            }
            if (transaction.IdTeam.HasValue)
            {
                fieldValues = fieldValues + ", IdTeam = " + transaction.IdTeam.Value;
            }
            if (transaction.IdPlayer.HasValue)
            {
                fieldValues = fieldValues + ", IdPlayer = " + transaction.IdPlayer.Value;
            }
            if (transaction.TypeTransaction.HasValue)
            {
                fieldValues = fieldValues + ", TypeTransaction = " + transaction.TypeTransaction.Value;
            }
            if (transaction.Season.HasValue)
            {
                fieldValues = fieldValues + ", Season = " + transaction.Season.Value;
            }
            if (transaction.Day.HasValue)
            {
                fieldValues = fieldValues + ", Day = " + transaction.Day.Value;
            }
            return fieldValues;
        }

        public override SqlDictionary GetDictionary()
        {
            return new SqlDictionaryTransaction();
        }

        public override string GetTableField()
        {
            string str = "TableTransaction.IdWorld ";
            str = str + ",TableTransaction.IdTeam ";
            str = str + ",TableTransaction.IdPlayer ";
            str = str + ",TableTransaction.TypeTransaction ";
            str = str + ",TableTransaction.Season ";
            str = str + ",TableTransaction.Day ";
            return (str + ",TableTransaction.ContractLength ");
        }

        public override string GetTableName()
        {
            return "TableTransaction";
        }

        public override List<string> GetUpdateField(SqlObject sqlObject)
        {
            throw new NotImplementedException();
        }

        public override List<string> GetUpdateValue(SqlObject sqlObject)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Values follow GetField's order. A nullable field without a value concatenates as empty
        /// text, leaving an empty slot between commas.
        /// </summary>
        protected override string GetValue(SqlObject sqlObject)
        {
            SqlTransaction transaction = sqlObject as SqlTransaction;
            string str = "  " + transaction.IdWorld + ", " + transaction.IdTeam + ", " + transaction.IdPlayer + ", " + transaction.TypeTransaction;
            return (str + ", " + transaction.Season + ", " + transaction.Day + ", " + transaction.ContractLength);
        }

        /// <summary>
        /// Reads columns by ordinal in the order GetSelectQuery selects them: ID, the seven
        /// transaction columns, player surname and name, team name, then league type.
        /// </summary>
        public override SqlObject BindRecord(DbDataRecord dbDataRecord)
        {
            SqlTransaction transaction = new SqlTransaction();
            int ordinal = 0;
            transaction.Id = Convert.ToUInt64(dbDataRecord[ordinal++]);
            transaction.IdWorld = new uint?(Convert.ToUInt32(dbDataRecord[ordinal++]));
            transaction.IdTeam = new uint?(Convert.ToUInt32(dbDataRecord[ordinal++]));
            transaction.IdPlayer = new ulong?(Convert.ToUInt64(dbDataRecord[ordinal++]));
            transaction.TypeTransaction = new ushort?(Convert.ToUInt16(dbDataRecord[ordinal++]));
            transaction.Season = new ushort?(Convert.ToUInt16(dbDataRecord[ordinal++]));
            // Day and ContractLength pass through a byte first, so a stored value above 255 throws
            // OverflowException instead of being widened.
            transaction.Day = new ushort?(Convert.ToUInt16(Convert.ToByte(dbDataRecord[ordinal++])));
            transaction.ContractLength = Convert.ToUInt16(Convert.ToByte(dbDataRecord[ordinal++]));
            // The as cast turns DBNull into null, which the left joins return when no matching
            // player or team row exists.
            transaction.Surname = dbDataRecord[ordinal++] as string;
            transaction.Name = dbDataRecord[ordinal++] as string;
            transaction.TeamName = dbDataRecord[ordinal++] as string;
            // League is checked for DBNull explicitly because converting DBNull to a byte would
            // throw. A missing team therefore yields the enum's default.
            transaction.TypeLeague = dbDataRecord.IsDBNull(ordinal) ? default(TypeLeague) : (TypeLeague) Convert.ToByte(dbDataRecord[ordinal]);
            ordinal++;
            return transaction;
        }

        protected override string GetSelectQuery(SqlFilter sqlFilter, bool forUpdate)
        {
            string str = "";
            // ID must come first, because BindRecord reads it before the table fields.
            str = str + " SELECT TableTransaction.ID," + this.GetTableField();
            str = ((str + ", TablePlayer.Surname, TablePlayer.Name") + ", TableTeam.Name, TableTeam.TypeLeague") + " FROM " + this.GetTableName();
            // Left joins keep transactions even when the referenced player or team row is absent.
            str = str + " LEFT JOIN TablePlayer ON TablePlayer.ID = TableTransaction.IDPlayer";
            str = str + " LEFT JOIN TableTeam ON TableTeam.ID = TableTransaction.IDTeam";
            str = str + " WHERE " + sqlFilter.GetFilter() + " ";
            // Rows are sorted descending on whichever transaction column the filter names.
            str = str + " ORDER BY TableTransaction." + sqlFilter.GetOrderBy() + " DESC";
            if (forUpdate)
            {
                // FOR UPDATE locks the selected rows for the rest of the current database
                // transaction.
                str = str + " FOR UPDATE";
            }
            return (str + " ;");
        }
    }
}
