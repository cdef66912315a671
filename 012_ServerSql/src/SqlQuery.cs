/*
 * Provides static entry points for insert, update, delete, truncate, select and analyze on any
 * SqlTable subclass. Each operation comes in pairs. The overload that takes
 * SqlConnectionParameters creates a SqlHandler, opens it, delegates to the overload that takes a
 * SqlHandler, and then terminates the connection. The SqlHandler overload lets a caller run
 * several operations on one connection it has already opened. Write operations report their
 * outcome as a StatusInfo: a default one means success, and a string code such as ERROR_OPEN or
 * ERROR_INSERT marks the failing step. Select returns the table's dictionary cast to the requested
 * type.
 */
using System.Linq;
using Server.Sql.Table;
using Server.Sql.Object;
using Server.Sql.Filter;
using Server.Tool;

namespace Server.Sql
{
    public class SqlQuery
    {
        /// <summary>
        /// The Row type parameter only constrains the argument type at the call site; the work is
        /// done by the Table-only overload.
        /// </summary>
        public static StatusInfo Insert<Table, Row>(Row sqlObject, SqlConnectionParameters connectionParameters) where Table : SqlTable, new() where Row : SqlObject {
            return Insert<Table>(sqlObject, connectionParameters);
        }

        public static StatusInfo Insert<Table>(SqlObject sqlObject, SqlConnectionParameters connectionParameters) where Table : SqlTable, new() {
            StatusInfo statusInfo;
            var sqlHandler = new SqlHandler(connectionParameters);
            // If the connection fails to open, the method returns ERROR_OPEN before any statement
            // is run, and TerminateConnection is not called.
            if (!sqlHandler.OpenConnection()) return new StatusInfo("ERROR_OPEN");
            statusInfo = Insert<Table>(sqlObject, sqlHandler);
            sqlHandler.TerminateConnection();
            return statusInfo;
        }

        /// <summary>
        /// Builds a fresh table object for each call and binds it to the caller's handler. The
        /// handler's connection must already be open.
        /// </summary>
        public static StatusInfo Insert<Table>(SqlObject sqlObject, SqlHandler sqlHandler) where Table : SqlTable, new()
        {
            var statusInfo = new StatusInfo();
            var sqlTable = new Table();
            sqlTable.SetSqlHandler(sqlHandler);

            if (!sqlTable.Insert(sqlObject))
                statusInfo = new StatusInfo("ERROR_INSERT");
            else
                statusInfo.Id = sqlObject.Id;
            return statusInfo;
        }

        public static StatusInfo Insert<Table, Row>(SqlDictionary<Row> sqlDictionary, SqlConnectionParameters connectionParameters) where Table : SqlTable, new() where Row : SqlObject {
            // An empty dictionary returns a success status at once, without creating a handler or
            // opening a connection.
            if (sqlDictionary.DataList.Count == 0)
                return new StatusInfo();

            var sqlHandler = new SqlHandler(connectionParameters);
            var statusInfo = new StatusInfo();
            if (!sqlHandler.OpenConnection()) return new StatusInfo("ERROR_OPEN");
            statusInfo = Insert<Table, Row>(sqlDictionary, sqlHandler);
            sqlHandler.TerminateConnection();
            return statusInfo;
        }

        /// <summary>
        /// The whole dictionary is handed to the table in one call, so a failure yields a single
        /// ERROR_INSERT with no Id.
        /// </summary>
        public static StatusInfo Insert<Table, Row>(SqlDictionary<Row> sqlDictionary, SqlHandler sqlHandler) where Table : SqlTable, new() where Row : SqlObject
        {
            if (sqlDictionary.DataList.Count == 0)
                return new StatusInfo();

            var statusInfo = new StatusInfo();
            var sqlTable = new Table();
            sqlTable.SetSqlHandler(sqlHandler);
            
            if (!sqlTable.Insert(sqlDictionary))
                statusInfo = new StatusInfo("ERROR_INSERT");
            return statusInfo;
        }

        public static StatusInfo Update<Table, Row>(Row sqlObject, SqlConnectionParameters connectionParameters) where Table : SqlTable, new() where Row : SqlObject
        {
            return Update<Table>(sqlObject, connectionParameters);
        }

        public static StatusInfo Update<Table, Row>(Row sqlObject, SqlHandler sqlHandler) where Table : SqlTable, new() where Row : SqlObject
        {
            return Update<Table>(sqlObject, sqlHandler);
        }

        /// <summary>
        /// The sqlTable created here is never bound or used; the update runs through the handler
        /// overload.
        /// </summary>
        public static StatusInfo Update<Table>(SqlObject sqlObject, SqlConnectionParameters connectionParameters) where Table : SqlTable, new() {

            var sqlHandler = new SqlHandler(connectionParameters);
            var statusInfo = new StatusInfo();
            var sqlTable = new Table();
            if (!sqlHandler.OpenConnection()) return new StatusInfo("ERROR_OPEN");
            statusInfo = Update<Table>(sqlObject, sqlHandler);
            sqlHandler.TerminateConnection();
            return statusInfo;
        }

        public static StatusInfo Update<Table>(SqlObject sqlObject, SqlHandler sqlHandler) where Table : SqlTable, new()
        {
            var statusInfo = new StatusInfo();
            var sqlTable = new Table();
            sqlTable.SetSqlHandler(sqlHandler);

            if (!sqlTable.Update(sqlObject))
                statusInfo = new StatusInfo("ERROR_UPDATE");
            return statusInfo;
        }

        /// <summary>
        /// The filter overload passes both the object and the filter to the table, so the table
        /// decides which rows take the object's values.
        /// </summary>
        public static StatusInfo Update<Table>(SqlObject sqlObject, SqlFilter sqlFilter, SqlConnectionParameters connectionParameters) where Table : SqlTable, new() {
            var sqlHandler = new SqlHandler(connectionParameters);
            var statusInfo = new StatusInfo();
            if (!sqlHandler.OpenConnection()) return new StatusInfo("ERROR_OPEN");
            statusInfo = Update<Table>(sqlObject, sqlFilter, sqlHandler);
            sqlHandler.TerminateConnection();
            return statusInfo;
        }

        /// <summary>
        /// Unlike the other connection overloads, this one performs the table update inline instead
        /// of delegating, but it follows the same order: open, update, terminate.
        /// </summary>
        public static StatusInfo Update<Table, Row>(SqlDictionary<Row> sqlDictionary, SqlConnectionParameters connectionParameters) where Table : SqlTable, new() where Row : SqlObject
        {

            var sqlHandler = new SqlHandler(connectionParameters);
            var statusInfo = new StatusInfo();
            if (!sqlHandler.OpenConnection()) return new StatusInfo("ERROR_OPEN");
            var sqlTable = new Table();
            sqlTable.SetSqlHandler(sqlHandler);

            if (!sqlTable.Update(sqlDictionary))
                statusInfo = new StatusInfo("ERROR_UPDATE");
            sqlHandler.TerminateConnection();
            return statusInfo;
        }

        public static StatusInfo Update<Table, Row>(SqlDictionary<Row> sqlDictionary, SqlHandler sqlHandler) where Table : SqlTable, new() where Row : SqlObject
        {
            var statusInfo = new StatusInfo();
            var sqlTable = new Table();
            sqlTable.SetSqlHandler(sqlHandler);

            if (!sqlTable.Update(sqlDictionary))
                statusInfo = new StatusInfo("ERROR_UPDATE");
            return statusInfo;
        }

        public static StatusInfo Update<Table>(SqlObject sqlObject, SqlFilter sqlFilter, SqlHandler sqlHandler) where Table : SqlTable, new()
        {
            var statusInfo = new StatusInfo();
            var sqlTable = new Table();
            sqlTable.SetSqlHandler(sqlHandler);

            if (!sqlTable.Update(sqlObject, sqlFilter))
                statusInfo = new StatusInfo("ERROR_UPDATE");
            return statusInfo;
        }

        /// <summary>
        /// Deletes the rows the filter selects on an already open handler. A false result from the
        /// table becomes ERROR_DELETE.
        /// </summary>
        public static StatusInfo Delete<Table>(SqlFilter sqlFilter, SqlHandler sqlHandler) where Table : SqlTable, new() {
            var statusInfo = new StatusInfo();
            var sqlTable = new Table();
            sqlTable.SetSqlHandler(sqlHandler);

            if (!sqlTable.Delete(sqlFilter))
                statusInfo = new StatusInfo("ERROR_DELETE");
            return statusInfo;
        }
        
        public static StatusInfo Delete<Table>(SqlFilter sqlFilter, SqlConnectionParameters connectionParameters) where Table : SqlTable, new() {
            var sqlHandler = new SqlHandler(connectionParameters);
            var statusInfo = new StatusInfo();
            if (!sqlHandler.OpenConnection()) return new StatusInfo("ERROR_OPEN");
            statusInfo = Delete<Table>(sqlFilter, sqlHandler);
            sqlHandler.TerminateConnection();
            return statusInfo;
        }

        /// <summary>
        /// Deletes by object rather than by filter. The table decides from the object which row to
        /// remove.
        /// </summary>
        public static StatusInfo Delete<Table>(SqlObject sqlObject, SqlHandler sqlHandler)  where Table : SqlTable, new() {
            var statusInfo = new StatusInfo();
            var sqlTable = new Table();
            sqlTable.SetSqlHandler(sqlHandler);

            if (!sqlTable.Delete(sqlObject))
                statusInfo = new StatusInfo("ERROR_DELETE");
            return statusInfo;
        }

        public static StatusInfo Delete<Table>(SqlObject sqlObject, SqlConnectionParameters connectionParameters) where Table : SqlTable, new() {
            var sqlHandler = new SqlHandler(connectionParameters);
            var statusInfo = new StatusInfo();
            if (!sqlHandler.OpenConnection()) return new StatusInfo("ERROR_OPEN");
            statusInfo = Delete<Table>(sqlObject, sqlHandler);
            sqlHandler.TerminateConnection();
            return statusInfo;
        }

        /// <summary>
        /// Opens its own connection to truncate the table and returns ERROR_OPEN or ERROR_TRUNCATE
        /// on failure.
        /// </summary>
        public static StatusInfo Truncate<Table>(SqlConnectionParameters connectionParameters) where Table : SqlTable, new() {
            var sqlHandler = new SqlHandler(connectionParameters);
            var statusInfo = new StatusInfo();
            if (!sqlHandler.OpenConnection()) return new StatusInfo("ERROR_OPEN");
            statusInfo = Truncate<Table>(sqlHandler);
            sqlHandler.TerminateConnection();
            return statusInfo;
        }

        public static StatusInfo Truncate<Table>(SqlHandler sqlHandler) where Table : SqlTable, new() {
            var statusInfo = new StatusInfo();
            var sqlTable = new Table();
            sqlTable.SetSqlHandler(sqlHandler);

            if (!sqlTable.Truncate())
                statusInfo = new StatusInfo("ERROR_TRUNCATE");
            return statusInfo;
        }

        /// <summary>
        /// This Row-typed overload calls the Table-only handler overload directly, instead of going
        /// through Delete&lt;Table&gt;(SqlObject, SqlConnectionParameters).
        /// </summary>
        public static StatusInfo Delete<Table, Row>(Row sqlObject, SqlConnectionParameters connectionParameters) where Table : SqlTable, new() where Row : SqlObject
        {
            var sqlHandler = new SqlHandler(connectionParameters);
            var statusInfo = new StatusInfo();
            if (!sqlHandler.OpenConnection()) return new StatusInfo("ERROR_OPEN");
            statusInfo = Delete<Table>(sqlObject, sqlHandler);
            sqlHandler.TerminateConnection();
            return statusInfo;
        }

        public static StatusInfo Delete<Table, Row>(Row sqlObject, SqlHandler sqlHandler) where Table : SqlTable, new() where Row : SqlObject
        {
            var statusInfo = new StatusInfo();
            statusInfo = Delete<Table>(sqlObject, sqlHandler);
            return statusInfo;
        }

        /// <summary>
        /// Selecting without a filter passes a new, empty SqlFilter.
        /// </summary>
        public static TDictionary Select<Table, TDictionary> (SqlConnectionParameters connectionParameters) where Table : SqlTable, new() where TDictionary : SqlDictionary {
            return Select<Table, TDictionary>(new SqlFilter(), connectionParameters);
        }

        public static TDictionary Select<Table, TDictionary>(SqlHandler sqlHandler) where Table : SqlTable, new() where TDictionary : SqlDictionary
        {
            return Select<Table, TDictionary>(new SqlFilter(), sqlHandler);
        }

        /// <summary>
        /// The select still runs when opening fails. The status on the returned dictionary is then
        /// overwritten with ERROR_OPEN, so callers must check StatusInfoValue rather than rely on
        /// an empty result.
        /// </summary>
        public static TDictionary Select<Table, TDictionary>(SqlFilter filter, SqlConnectionParameters connectionParameters) where Table : SqlTable, new() where TDictionary : SqlDictionary {
            var sqlHandler = new SqlHandler(connectionParameters);
            var b = sqlHandler.OpenConnection();
            var rowList = Select<Table, TDictionary>(filter, sqlHandler);
            if (!b) rowList.StatusInfoValue = new StatusInfo("ERROR_OPEN");
            sqlHandler.TerminateConnection();
            return rowList;
        }

        public static TDictionary Select<Table, TDictionary>(SqlFilter filter, SqlHandler sqlHandler) where Table : SqlTable, new() where TDictionary : SqlDictionary
        {
            var sqlTable = new Table();
            sqlTable.SetSqlHandler(sqlHandler);
            // The "as" cast yields null when the table's Select returns a dictionary of another
            // type. TDictionary must therefore match the table's own dictionary type.
            var rowList = sqlTable.Select(filter) as TDictionary;
            return rowList;
        }

        /// <summary>
        /// These overloads take an existing table instance instead of creating one from a type
        /// parameter; they rebind that instance to the new handler.
        /// </summary>
        public static TDictionary Select<TDictionary>(SqlTable sqlTable, SqlConnectionParameters connectionParameters) where TDictionary : SqlDictionary
        {
            return Select<TDictionary>(sqlTable, new SqlFilter(), connectionParameters);
        }

        public static TDictionary Select<TDictionary>(SqlTable sqlTable, SqlHandler sqlHandler) where TDictionary : SqlDictionary
        {
            return Select<TDictionary>(sqlTable, new SqlFilter(), sqlHandler);
        }

        public static TDictionary Select<TDictionary>(SqlTable sqlTable, SqlFilter filter, SqlConnectionParameters connectionParameters) where TDictionary : SqlDictionary
        {
            var sqlHandler = new SqlHandler(connectionParameters);
            var b = sqlHandler.OpenConnection();
            var rowList = Select<TDictionary>(sqlTable, filter, sqlHandler);
            if (!b) rowList.StatusInfoValue = new StatusInfo("ERROR_OPEN");
            sqlHandler.TerminateConnection();
            return rowList;
        }

        /// <summary>
        /// SetSqlHandler replaces whatever handler the passed table held before, so the instance is
        /// left bound to this handler after the call.
        /// </summary>
        public static TDictionary Select<TDictionary>(SqlTable sqlTable, SqlFilter filter, SqlHandler sqlHandler) where TDictionary : SqlDictionary
        { 
            sqlTable.SetSqlHandler(sqlHandler);
            var rowList = sqlTable.Select(filter) as TDictionary;
            return rowList;
        }

        /// <summary>
        /// Returns the first value that Data.Values enumerates. If several rows match the filter,
        /// the rest are ignored; if none match, the method returns null.
        /// </summary>
        public static TObject SelectUnique<TObject, Table>(SqlFilter filter, SqlHandler sqlHandler) where TObject : SqlObject where Table : SqlTable, new()
        {
            var dictionary = Select<Table, SqlDictionary<TObject>>(filter, sqlHandler);
            foreach (var result in dictionary.Data.Values)
                return result;
            return default(TObject);
        }

        /// <summary>
        /// The connection variant behaves the same, with the connection opened and closed around
        /// the select.
        /// </summary>
        public static TObject SelectUnique<TObject, Table>(SqlFilter filter, SqlConnectionParameters connectionParameters) where TObject : SqlObject where Table : SqlTable, new()
        {
            var dictionary = Select<Table, SqlDictionary<TObject>>(filter, connectionParameters);
            foreach (var result in dictionary.Data.Values)
                return result;
            return default(TObject);
        }

        /// <summary>
        /// Runs a plain ANALYZE statement on a new connection. It returns false if the connection
        /// cannot open or the statement fails, and true otherwise.
        /// </summary>
        public static bool Analyze(SqlConnectionParameters connectionParameters) {
            var sqlHandler = new SqlHandler(connectionParameters);
            if (!sqlHandler.OpenConnection()) return false;
            var req = "ANALYZE;";
            if (!sqlHandler.SqlExecuteNonQuery(req)) return false;
            sqlHandler.TerminateConnection();
            return true;
        }

        public static bool Analyze(SqlTable sqlTable, SqlConnectionParameters connectionParameters) {
            var sqlHandler = new SqlHandler(connectionParameters);
            if (!sqlHandler.OpenConnection()) return false;
            // The table name is inserted directly into the statement text. For example,
            // SqlTableTurnExchange yields "ANALYZE TableTurnExchange;".
            var req = "ANALYZE "+sqlTable.GetTableName()+";";
            if (!sqlHandler.SqlExecuteNonQuery(req)) return false;
            sqlHandler.TerminateConnection();
            return true;
        }
    }
}
