/*
 * Builds SQL text by string concatenation for one table and runs it through a shared SqlHandler,
 * turning result rows into SqlDictionary objects. Each concrete table supplies the table name,
 * column lists, value strings and a BindRecord that reads columns by position, and the query
 * builders here stitch those pieces into SELECT, INSERT, UPDATE and DELETE statements. The public
 * methods build a query, hand it to the handler, catch every exception, log it to both loggers and
 * report failure as false or as a dictionary whose StatusInfoValue names the error. SetSqlHandler
 * or a derived constructor must run before any public call.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Text;
using Server.Sql.Filter;
using Server.Sql.Object;
using Server.Tool;

namespace Server.Sql.Table
{
    /// <summary>
    /// Base for per-table mappers: GetValue must follow GetField's column order for inserts, and
    /// BindRecord must follow ID plus GetTableField's order for selects, since rows are bound by
    /// index.
    /// </summary>
    public abstract class SqlTable
    {
        #region Abstract

        //----- A définir a chaque table -------//
        public abstract string GetTableName();
        // A read-only table leaves the write members out: they give null and the write fails and is logged.
        public virtual string GetField() { return null; }
        /// <summary>
        /// Columns placed after ID in every SELECT; BindRecord reads them back by position right
        /// after the ID column.
        /// </summary>
        public abstract string GetTableField();
        /// <summary>
        /// Turns one reader row into an object; called once per row by BuildSqlDictionary, and any
        /// exception it throws stops the read and marks the dictionary ERROR_READ_SELECT.
        /// </summary>
        public abstract SqlObject BindRecord(DbDataRecord dbDataRecord);
        /// <summary>
        /// Gives the empty, table-specific dictionary that each select fills.
        /// </summary>
        public abstract SqlDictionary GetDictionary();
        /// <summary>
        /// Comma-separated values for one row in GetField order, placed inside VALUES ( ... ).
        /// </summary>
        protected virtual string GetValue(SqlObject sqlObject) { return null; }
        /// <summary>
        /// SET list for a one-row update; it has to begin with a comma, which GetUpdateQuery checks
        /// and strips.
        /// </summary>
        protected virtual string GetFieldValue(SqlObject sqlObject) { return null; }
        /// <summary>
        /// Column names for the batched update; each row's list, joined with commas, also serves as
        /// its grouping key.
        /// </summary>
        public virtual List<string> GetUpdateField(SqlObject sqlObject) { return null; }
        /// <summary>
        /// Values for the same row, matched to GetUpdateField by index.
        /// </summary>
        public virtual List<string> GetUpdateValue(SqlObject sqlObject) { return null; }
        //--------------------------------------//

        public string GetValuePublic(SqlObject sqlObject)
        {
            // These two wrappers let code outside the class hierarchy read the value string and
            // the SET list that a derived table builds.
            return GetValue(sqlObject);
        }

        public string GetFieldValuePublic(SqlObject sqlObject)
        {
            return GetFieldValue(sqlObject);
        }

        #endregion Abstract

        #region Attributs

        /// <summary>
        /// Used by every query method; while it is null, each public call throws inside its try and
        /// returns false or an ERROR_EXEC_SELECT dictionary.
        /// </summary>
        protected SqlHandler _sqlHandler;

        #endregion Attributs

        public void SetSqlHandler(SqlHandler sqlHandler)
        {
            _sqlHandler = sqlHandler;
        }

        #region Protected

        #region Query

        /// <summary>
        /// ID comes first so BindRecord can read it at index 0 before the table's own columns.
        /// Example for TableTransfert: " SELECT ID,  TableTransfert.IdTeam , ... FROM
        /// TableTransfert WHERE &lt;filter&gt;  ORDER BY &lt;order&gt;  ;". forUpdate adds FOR
        /// UPDATE before the final semicolon, which locks the matched rows on servers that support
        /// it.
        /// </summary>
        protected virtual string GetSelectQuery(SqlFilter sqlFilter, bool forUpdate)
        {
            string query = "";

            query += " SELECT ID,";     // Id
            query += GetTableField();   // FIELD
            query += " FROM " + GetTableName();
            // Both clauses are always emitted, so the filter must give a WHERE condition and an
            // ORDER BY list.
            query += " WHERE " + sqlFilter.GetFilter() + " ";
            query += " ORDER BY " + sqlFilter.GetOrderBy() + " ";

            if (forUpdate)
            {
                query += " FOR UPDATE";
            }

            query += " ;";

            return query;
        }

        protected virtual string GetSelectQuery(SqlFilter sqlFilter)
        {
            return GetSelectQuery(sqlFilter, false);
        }
        protected virtual string GetSelectQueryForUpdate(SqlFilter sqlFilter)
        {
            return GetSelectQuery(sqlFilter, true);
        }

        /// <summary>
        /// One-row INSERT of the form " INSERT INTO T ( cols ) VALUES ( values ) ;", with both
        /// orders coming from the derived table.
        /// </summary>
        protected virtual string GetInsertQuery(SqlObject sqlObject)
        {
            string query = "";

            query += " INSERT INTO " + GetTableName() + " ( " + GetField() + " ) ";
            query += " VALUES ( " + GetValue(sqlObject) + " ) ;";

            return query;
        }

        /// <summary>
        /// Splits a dictionary into StringBuilders, each handed to SqlExecuteInsert as one unit.
        /// Inside a builder, i counts rows of the current INSERT; after the 496th row (i == 495)
        /// the statement is closed with ';' and the next row opens a new INSERT. A builder takes no
        /// more rows once it reaches 8 MiB (8,388,608 characters), and the outer loop starts
        /// another. Example: 1000 short rows give one builder holding INSERTs of 496, 496 and 8
        /// rows. An empty DataList gives an empty list.
        /// </summary>
        protected virtual List<StringBuilder> GetInsertQuery<T>(SqlDictionary<T> sqlDictionary) where T : SqlObject
        {
            List<StringBuilder> result = new List<StringBuilder>();

            int indexQuery = 0;
            while (indexQuery < sqlDictionary.DataList.Count)
            {
                StringBuilder query = new StringBuilder();
                bool first = true;
                int i = 0;
                while (indexQuery < sqlDictionary.DataList.Count && query.Length < 1024 * 1024 * 8)
                {
                    var t = sqlDictionary.DataList[indexQuery++];
                    // i == 0 marks a statement start, either at the top of a builder or after a
                    // 496-row cut, so the INSERT header is written again and the first tuple goes
                    // without a leading comma.
                    if (i == 0)
                    {
                        query.Append(" INSERT INTO " + GetTableName() + " ( " + GetField() + " ) ");
                        query.Append(" VALUES ");
                        first = true;
                    }

                    if (first)
                    {
                        query.Append(" ( " + GetValue(t) + " ) ");
                        first = false;
                    }
                    else
                    {
                        query.Append(", ( " + GetValue(t) + " ) ");
                    }

                    if (i == 495)
                    {
                        i = 0;
                        query.Append(";");
                    }
                    else
                    {
                        i++;
                    }
                }

                // Closes the statement still open when the builder fills up or the rows run out.
                query.Append(";");

                result.Add(query);
            }

            return result;
        }

        /// <summary>
        /// Single-row UPDATE keyed on the object's Id. IndexOfAny over just the first character
        /// checks for the leading comma; anything else, including a SET list of only " " or an
        /// empty string, throws, and Update logs it and returns false. Example: ", IdTeam    = 3,
        /// IsOffer    = 1 " loses its comma and gives " UPDATE TableTransfert SET  IdTeam    = 3,
        /// IsOffer    = 1  WHERE ID = 7 ;".
        /// </summary>
        protected virtual string GetUpdateQuery(SqlObject sqlObject)
        {
            string query = "";

            query += " UPDATE " + GetTableName();

            string fieldValue = GetFieldValue(sqlObject);

            if (fieldValue.IndexOfAny(new char[] { ',' }, 0, 1) != 0)
            {
                throw new Exception("Update Query invalid");
            }

            fieldValue = fieldValue.Remove(0, 1);

            query += " SET " + fieldValue;
            query += " WHERE ID = " + sqlObject.Id + " ;";

            return query;
        }

        /// <summary>
        /// Same SET list and leading-comma check as the one-row update, applied to every row
        /// matching the filter instead of one Id.
        /// </summary>
        protected virtual string GetUpdateQuery(SqlObject sqlObject, SqlFilter sqlFilter)
        {
            string query = "";

            query += " UPDATE " + GetTableName();

            string fieldValue = GetFieldValue(sqlObject);

            if (fieldValue.IndexOfAny(new char[] { ',' }, 0, 1) != 0)
            {
                throw new Exception("Update Query invalid");
            }

            fieldValue = fieldValue.TrimStart(new char[] { ' ' });
            fieldValue = fieldValue.Remove(0, 1);

            query += " SET " + fieldValue;
            query += " WHERE " + sqlFilter.GetFilter() + " ;";

            return query;
        }

        /// <summary>
        /// Builds batched updates of the form " UPDATE T SET  A = CASE ID WHEN 1 THEN 5 WHEN 2 THEN
        /// 6 ELSE A END, B = CASE ID ... ELSE B END;". The statement has no WHERE, so the ELSE
        /// branch keeps every unlisted row at its own value. A statement closes after 496 rows or
        /// where the field-list key changes, and several statements share a builder until it passes
        /// 8 MiB. An empty DataList gives an empty list.
        /// </summary>
        protected virtual List<StringBuilder> GetUpdateQuery<T>(SqlDictionary<T> sqlDictionary) where T : SqlObject
        {
            List<StringBuilder> result = new List<StringBuilder>();

            // Each row's values pair with its statement's fields by index, and a row leaves out its
            // unset fields: rows with the same fields go together, and a statement ends where they change.
            var rows = sqlDictionary.DataList.GroupBy(t => string.Join(",", GetUpdateField(t)))
                .SelectMany(g => g.Select(t => new KeyValuePair<string, T>(g.Key, t))).ToList();
            int indexQuery = 0;
            while (indexQuery < rows.Count)
            {
                StringBuilder query = new StringBuilder();
                int i = 0;
                List<StringBuilder> querySub = new List<StringBuilder>();
                List<string> valueSub = new List<string>();
                List<string> fieldSub = new List<string>();
                while (indexQuery < rows.Count && query.Length < 1024 * 1024 * 8)
                {
                    // Key holds the row's joined field list, compared below with the next row's
                    // key to end a statement.
                    var t = rows[indexQuery++].Value;
                    if (i == 0)
                    {
                        // A new statement starts one CASE builder per field, taken from its first
                        // row's field list; later rows of the statement have the same key, so the
                        // same list.
                        querySub = new List<StringBuilder>();
                        query.Append(" UPDATE " + GetTableName() + " SET ");
                        fieldSub = GetUpdateField(t);



                        for (int indexField = 0; indexField < fieldSub.Count; indexField++)
                        {
                            querySub.Add(new StringBuilder().Append(" " + fieldSub[indexField] + " = CASE ID"));
                        }
                    }

                    valueSub = GetUpdateValue(t);
                    for (int indexField = 0; indexField < valueSub.Count; indexField++)
                    {
                        // Appends " WHEN <Id> THEN <value>" to each field's CASE, pairing values
                        // with fields by index.
                        querySub[indexField].Append(" " + "WHEN" + " " + t.Id + " " + "THEN" + " " + valueSub[indexField]);
                    }

                    // indexQuery already points at the next row, so indexQuery - 1 is the row just
                    // written; a different key there, or the 496th row, ends the statement.
                    if (i == 495 || (indexQuery < rows.Count && rows[indexQuery].Key != rows[indexQuery - 1].Key))
                    {
                        i = 0;

                        // Every CASE but the last ends with a comma to separate the SET items; the
                        // last one closes the statement with ';'.
                        for (int index = 0; index < valueSub.Count - 1; index++)
                        {
                            querySub[index].Append(" ELSE " + fieldSub[index] + " END,");
                        }

                        querySub[valueSub.Count - 1].Append(" ELSE " + fieldSub[valueSub.Count - 1] + " END;");

                        for (int index = 0; index < valueSub.Count; index++)
                        {
                            query.Append(querySub[index]);
                        }
                    }
                    else
                    {
                        i++;
                    }
                }

                // i != 0 means the inner loop stopped, because rows ran out or the 8 MiB cap was
                // reached, with a statement still open; it is closed here the same way. i == 0
                // means the last row already closed one.
                if (i != 0)
                {
                    for (int index = 0; index < valueSub.Count - 1; index++)
                    {
                        querySub[index].Append(" ELSE " + fieldSub[index] + " END,");
                    }

                    querySub[valueSub.Count - 1].Append(" ELSE " + fieldSub[valueSub.Count - 1] + " END;");

                    for (int index = 0; index < valueSub.Count; index++)
                    {
                        query.Append(querySub[index]);
                    }
                }

                result.Add(query);
            }

            return result;
        }

        /// <summary>
        /// Deletes the one row whose ID equals the object's Id.
        /// </summary>
        protected virtual string GetDeleteQuery(SqlObject sqlObject)
        {
            string query = "";

            query += " DELETE FROM " + GetTableName() + " ";
            query += " WHERE ID = " + sqlObject.Id + " ;";

            return query;
        }

        protected virtual string GetDeleteQuery(SqlFilter sqlFilter)
        {
            string query = "";

            query += " DELETE FROM " + GetTableName() + " ";
            query += " WHERE " + sqlFilter.GetFilter() + " ";

            return query;
        }

        /// <summary>
        /// Deletes all rows of the table, as the query has no WHERE clause.
        /// </summary>
        protected virtual string GetClearTableQuery(ulong idWorld, TypeLeague typeLeague)
        {
            string query = "";

            query += " DELETE FROM " + GetTableName();


            return query;
        }

        /// <summary>
        /// In Offline mode the SQLite form is used: SQLite has no TRUNCATE, so all rows are deleted
        /// and the table's entry in sqlite_sequence, where SQLite keeps AUTOINCREMENT counters, is
        /// removed so new IDs start over.
        /// </summary>
        protected string GetTruncateTableQuery()
        {
            string query = string.Empty;

            if (!_sqlHandler.ConnectionParams.Offline)
                query += " TRUNCATE TABLE " + GetTableName() + " ;";
            else
            {
                query += " DELETE FROM " + GetTableName() + " ;";
                query += " DELETE FROM sqlite_sequence WHERE name='" + GetTableName() + "';";
            }

            return query;
        }


        #endregion Query

        #region Bind

        /// <summary>
        /// Enumerating a DbDataReader yields one DbDataRecord per row; each is bound and added in
        /// reader order.
        /// </summary>
        protected virtual void BuildSqlDictionary(SqlDictionary sqlDictionary, DbDataReader reader)
        {
            foreach (DbDataRecord dbDataRecord in reader)
            {
                SqlObject sqlObject = BindRecord(dbDataRecord);
                sqlDictionary.Add(sqlObject);
            }
        }

        /// <summary>
        /// A null reader, as left when building or executing the query threw, gives
        /// ERROR_EXEC_SELECT; an exception while binding gives ERROR_READ_SELECT, with rows bound
        /// before it left in the dictionary. Whenever a reader exists, it is closed and disposed.
        /// </summary>
        private SqlDictionary BuildDictionaryFromReader(DbDataReader reader)
        {
            var result = GetDictionary();
            if (reader != null)
            {
                try
                {
                    BuildSqlDictionary(result, reader);
                }
                catch (Exception ex)
                {
                    result.StatusInfoValue = new StatusInfo("ERROR_READ_SELECT");
                    SqlLogger.Logger.LogError(ex.ToString());
                    FrontPageLogger.WriteError(ex.ToString(), FrontPageLogger.TypeLog.BIND);
                }
                finally
                {
                    reader.Close();
                    reader.Dispose();
                }
            }
            else
            {
                result.StatusInfoValue = new StatusInfo("ERROR_EXEC_SELECT");
            }

            return result;
        }

        #endregion Bind

        #endregion Protected

        #region Public
        /// <summary>
        /// Errors while building or executing are logged as QUERY_BUILD and leave reader null,
        /// which BuildDictionaryFromReader turns into a status rather than an exception.
        /// </summary>
        public SqlDictionary Select(SqlFilter sqlFilter)
        {
            DbDataReader reader = null;
            string query = null;

            try
            {
                query = GetSelectQuery(sqlFilter);
                reader = _sqlHandler.SqlExecuteQuery(query);
            }
            catch (Exception ex)
            {
                SqlLogger.Logger.LogError(ex.ToString());
                FrontPageLogger.WriteError(ex.ToString(), FrontPageLogger.TypeLog.QUERY_BUILD);
            }

            return BuildDictionaryFromReader(reader);
        }

        /// <summary>
        /// Same path as Select, with FOR UPDATE added and the query run through
        /// SqlExecuteQueryLockWrite.
        /// </summary>
        public SqlDictionary SelectForUpdate(SqlFilter sqlFilter)
        {
            DbDataReader reader = null;

            try
            {
                string query = GetSelectQueryForUpdate(sqlFilter);
                reader = _sqlHandler.SqlExecuteQueryLockWrite(query);
            }
            catch (Exception ex)
            {
                SqlLogger.Logger.LogError(ex.ToString());
                FrontPageLogger.WriteError(ex.ToString(), FrontPageLogger.TypeLog.QUERY_BUILD);
            }

            return BuildDictionaryFromReader(reader);
        }

        /// <summary>
        /// A positive value from SqlExecuteInsert is stored as the object's Id; zero, a negative
        /// value or an exception leaves Id untouched and returns false.
        /// </summary>
        public bool Insert(SqlObject sqlObject)
        {
            bool result = false;

            try
            {
                string query = GetInsertQuery(sqlObject);

                long insertResult = _sqlHandler.SqlExecuteInsert(query);
                if (insertResult > 0)
                {
                    sqlObject.Id = (ulong)insertResult;
                    result = true;
                }
            }
            catch (Exception ex)
            {
                SqlLogger.Logger.LogError(ex.ToString());
                FrontPageLogger.WriteError(ex.ToString(), FrontPageLogger.TypeLog.QUERY_BUILD);
            }

            return result;
        }

        /// <summary>
        /// With an empty dictionary no batch runs and false is returned.
        /// </summary>
        public bool Insert<T>(SqlDictionary<T> sqlDictionary) where T : SqlObject
        {
            bool result = false;

            try
            {
                List<StringBuilder> query = GetInsertQuery(sqlDictionary);

                // A failed batch (-1) ends the insert, and the result reports it.
                foreach (var stringBuilder in query)
                {
                    result = _sqlHandler.SqlExecuteInsert(stringBuilder) > 0;
                    if (!result)
                        break;
                }
            }
            catch (Exception ex)
            {
                SqlLogger.Logger.LogError(ex.ToString());
                FrontPageLogger.WriteError(ex.ToString(), FrontPageLogger.TypeLog.QUERY_BUILD);
            }

            return result;
        }

        public bool Update(SqlObject sqlObject)
        {
            bool result = false;
            string query = null;

            try
            {
                query = GetUpdateQuery(sqlObject);
                result = _sqlHandler.SqlExecuteNonQuery(query);
            }
            catch (Exception ex)
            {
                SqlLogger.Logger.LogError(ex.ToString());
                FrontPageLogger.WriteError(ex.ToString(), FrontPageLogger.TypeLog.QUERY_BUILD);
            }

            return result;
        }

        public bool Update(SqlObject sqlObject, SqlFilter sqlFilter)
        {
            bool result = false;

            try
            {
                string query = GetUpdateQuery(sqlObject, sqlFilter);
                result = _sqlHandler.SqlExecuteNonQuery(query);
            }
            catch (Exception ex)
            {
                SqlLogger.Logger.LogError(ex.ToString());
                FrontPageLogger.WriteError(ex.ToString(), FrontPageLogger.TypeLog.QUERY_BUILD);
            }

            return result;
        }

        /// <summary>
        /// Runs every batch in order; the returned value is the last batch's result, and an empty
        /// dictionary gives false.
        /// </summary>
        public bool Update<T>(SqlDictionary<T> sqlDictionary) where T : SqlObject
        {
            bool result = false;

            try
            {
                List<StringBuilder> query = GetUpdateQuery(sqlDictionary);

                foreach (StringBuilder stringBuilder in query)
                {
                    result = _sqlHandler.SqlExecuteNonQuery(stringBuilder.ToString());
                }
            }
            catch (Exception ex)
            {
                SqlLogger.Logger.LogError(ex.ToString());
                FrontPageLogger.WriteError(ex.ToString(), FrontPageLogger.TypeLog.QUERY_BUILD);
            }

            return result;
        }

        public bool Delete(SqlObject sqlObject)
        {
            bool result = false;

            try
            {
                string query = GetDeleteQuery(sqlObject);
                result = _sqlHandler.SqlExecuteNonQuery(query);
            }
            catch (Exception ex)
            {
                SqlLogger.Logger.LogError(ex.ToString());
                FrontPageLogger.WriteError(ex.ToString(), FrontPageLogger.TypeLog.QUERY_BUILD);
            }

            return result;
        }
        public bool Truncate()
        {
            bool result = false;

            try
            {
                string query = GetTruncateTableQuery();
                result = _sqlHandler.SqlExecuteNonQuery(query);
            }
            catch (Exception ex)
            {
                SqlLogger.Logger.LogError(ex.ToString());
                FrontPageLogger.WriteError(ex.ToString(), FrontPageLogger.TypeLog.QUERY_BUILD);
            }

            return result;
        }


        public bool Delete(SqlFilter sqlFilter)
        {
            bool result = false;

            try
            {
                string query = GetDeleteQuery(sqlFilter);
                result = _sqlHandler.SqlExecuteNonQuery(query);
            }
            catch (Exception ex)
            {
                SqlLogger.Logger.LogError(ex.ToString());
                FrontPageLogger.WriteError(ex.ToString(), FrontPageLogger.TypeLog.QUERY_BUILD);
            }

            return result;
        }
        public bool ClearTable(ulong idWorld, TypeLeague typeLeague)
        {
            bool result = false;

            try
            {
                string query = GetClearTableQuery(idWorld, typeLeague);
                result = _sqlHandler.SqlExecuteNonQuery(query);
            }
            catch (Exception ex)
            {
                SqlLogger.Logger.LogError(ex.ToString());
                FrontPageLogger.WriteError(ex.ToString(), FrontPageLogger.TypeLog.QUERY_BUILD);
            }

            return result;
        }

        /// <summary>
        /// Uses MySQL's ALTER TABLE ... AUTO_INCREMENT syntax; MySQL does not set the counter at or
        /// below an ID already in use, so on a non-empty table the next ID follows the largest one.
        /// </summary>
        public bool ResetAutoIncrement()
        {
            bool result = false;

            try
            {
                string query = "ALTER TABLE " + GetTableName() + " AUTO_INCREMENT = 1;";
                result = _sqlHandler.SqlExecuteNonQuery(query);
            }
            catch (Exception ex)
            {
                SqlLogger.Logger.LogError(ex.ToString());
                FrontPageLogger.WriteError(ex.ToString(), FrontPageLogger.TypeLog.QUERY_BUILD);
            }
            return result;
        }

        #endregion Public
    }
}
