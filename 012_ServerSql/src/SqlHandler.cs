/*
 * Wraps one database connection, MySQL or SQLite depending on the Offline flag of the shared
 * SqlConnectionParameters, and runs raw SQL text on it. Callers construct it, call OpenConnection,
 * issue non-queries, readers, inserts or transaction statements, and finally call
 * TerminateConnection. Each execution method catches its own exceptions, logs them to SqlLogger
 * and FrontPageLogger, and reports failure through its return value (false, null or -1) instead of
 * throwing. Query and insert failures are also raised through ConnectionParams.LogException, while
 * non-query failures are not.
 */
using System;
using System.Text;
using Server.Sql.Table;
using Server.Sql.Object;
using Server.Tool;
using MySql.Data;
using MySql.Data.MySqlClient;
using System.Data.Common;
using System.Globalization;
using System.Threading;
using System.Data.SQLite;

namespace Server.Sql
{
    public class SqlHandler
    {
        // MySql params
        private MySqlConnectionStringBuilder _mySqlbuilder;
        private SQLiteConnectionStringBuilder _sqlitebuilder;
        //Connection MySql
        private MySqlConnection _mySqlConnection;
        private SQLiteConnection _sqliteConnection;
        /// <summary>
        /// This is the caller's own parameters object. Every method picks its MySQL or SQLite
        /// branch from its Offline flag at call time, so the flag has to keep matching the
        /// connection built in the constructor.
        /// </summary>
        private SqlConnectionParameters _connectionParams;
        public SqlConnectionParameters ConnectionParams { get { return _connectionParams; } }


        /// <summary>
        /// Runs once per process before the first SqlHandler exists. It registers SqlFunctionSha1
        /// with SQLite so that SQL text executed on the SQLite connection can call it.
        /// </summary>
        static SqlHandler()
        {
            SQLiteFunction.RegisterFunction(typeof(SqlFunctionSha1));
        }

        public SqlHandler(SqlConnectionParameters connectionParams)
        {
            _connectionParams = connectionParams;
            // Set to true here, so the branch below builds the SQLite connection. Later methods
            // testing the same flag then follow the SQLite path too.
            _connectionParams.Offline = true;
            //Gestion decimal
            try
            {
                // Numbers concatenated into SQL text use the thread culture, and with a comma
                // separator 2.5 would become "2,5", which SQL reads as two values. The culture is
                // cloned so that only the decimal separator changes, and only for the thread
                // running this constructor. A failure is swallowed and leaves the culture as it
                // was.
                CultureInfo customCulture = (CultureInfo)CultureInfo.CurrentCulture.Clone();
                customCulture.NumberFormat.NumberDecimalSeparator = ".";

                Thread.CurrentThread.CurrentCulture = customCulture;
            }
            catch (Exception) { }

            if (!_connectionParams.Offline)
            {
                if (_mySqlConnection == null)
                {
                    if (_mySqlbuilder == null)
                    {
                        _mySqlbuilder = new MySqlConnectionStringBuilder();
                        _mySqlbuilder.Server = connectionParams.ReadServer;
                        _mySqlbuilder.UserID = connectionParams.UserID;
                        _mySqlbuilder.Password = connectionParams.Password;
                        _mySqlbuilder.Database = connectionParams.Database;

                    }
                    _mySqlConnection = new MySqlConnection(_mySqlbuilder.ConnectionString);
                }
            }
            else
            {
                if (_sqliteConnection == null)
                {
                    if (_sqlitebuilder == null)
                    {
                        _sqlitebuilder = new SQLiteConnectionStringBuilder();
                        // In SQLite mode, Database is used as the file path, in this system's separators.
                        _sqlitebuilder.DataSource = connectionParams.Database?.Replace('\\', System.IO.Path.DirectorySeparatorChar);

                    }
                    _sqliteConnection = new SQLiteConnection(_sqlitebuilder.ConnectionString);
                }
            }
        }


        // Open the connection
        public Boolean OpenConnection()
        {
            // The SQLite branch returns true straight after Open, so only the MySQL path falls
            // through to the autocommit statement below. Any exception from Open is logged and
            // gives false.
            try
            {
                if (!_connectionParams.Offline)
                {
                    _mySqlConnection.Open();
                    
                }
                else
                {
                    _sqliteConnection.Open();
                    return true;
                }

            }
            catch (Exception e)
            {
                SqlLogger.Logger.LogError(e.ToString());
                FrontPageLogger.WriteError("OpenConnection : Exception " + e.ToString(), FrontPageLogger.TypeLog.EXCEPTION);
                return false;
            }

            // Returns true only if this statement also succeeds. It puts the MySQL session back in
            // autocommit mode, which StartTransaction turns off.
            String sqlNonQuery = "SET autocommit=1;";
            return (SqlExecuteNonQuery(sqlNonQuery) ? true : false);
        }

        // Close the connection
        public void CloseConnection()
        {
            // Close errors are logged and swallowed, so callers get no sign that closing failed.
            try
            {
                if (!_connectionParams.Offline)
                {
                    _mySqlConnection.Close();
                }
                else
                {
                    _sqliteConnection.Close();
                }

            }
            catch (Exception e)
            {
                SqlLogger.Logger.LogError(e.ToString());
                FrontPageLogger.WriteError("CloseConnection : Exception " + e.ToString(), FrontPageLogger.TypeLog.EXCEPTION);
            }
        }
        /// <summary>
        /// Closes the connection, then disposes it and sets the field to null. Only the constructor
        /// creates a connection, so this instance cannot be opened again afterwards.
        /// </summary>
        public void TerminateConnection()
        {
            CloseConnection();
            DisposeConnection();
        }
        private void DisposeConnection()
        {
            try
            {
                if (!_connectionParams.Offline)
                {
                    _mySqlConnection.Dispose();
                    _mySqlConnection = null;
                }
                else
                {
                    _sqliteConnection.Dispose();
                    _sqliteConnection = null;
                }

            }
            catch (Exception e)
            {
                SqlLogger.Logger.LogError(e.ToString());
                FrontPageLogger.WriteError("DisposeConnection : Exception " + e.ToString(), FrontPageLogger.TypeLog.EXCEPTION);
            }
        }

        //Start a transaction
        public Boolean StartTransaction()
        {
            // For MySQL both statements go in one command text. Autocommit stays 0 on that session
            // after COMMIT or ROLLBACK until OpenConnection sets it back. SQLite has no SET
            // statement, so it only gets BEGIN TRANSACTION.
            String sqlNonQuery = "";
            if (!_connectionParams.Offline)
            {
                sqlNonQuery = "SET autocommit=0;";
                sqlNonQuery += "START TRANSACTION;";
            }
            else
            {
                sqlNonQuery += "BEGIN TRANSACTION;";
            }


            return SqlExecuteNonQuery(sqlNonQuery);
        }

        //Commit a transaction
        public Boolean CommitTransaction()
        {
            // COMMIT and ROLLBACK are the same statement text for both engines, so neither method
            // needs an Offline branch.
            String sqlNonQuery = "COMMIT;";
            Boolean result = SqlExecuteNonQuery(sqlNonQuery);
            return result;

        }

        public Boolean RollbackTransaction()
        {
            String sqlNonQuery = "ROLLBACK;";
            Boolean result = SqlExecuteNonQuery(sqlNonQuery);
            return result;
        }

        /// Execute non query : update, insert, delete
        public Boolean SqlExecuteNonQuery(String sqlNonQuery)
        {
            // Starts as false and becomes true only after ExecuteNonQuery returns without
            // throwing. The affected-row count is discarded, so an UPDATE that matches no rows
            // still returns true.
            Boolean result = false;
            try
            {
                if (!_connectionParams.Offline)
                {
                    MySqlCommand sqlNonQuerry = new MySqlCommand(sqlNonQuery, _mySqlConnection);
                    sqlNonQuerry.ExecuteNonQuery();
                }
                else
                {
                    SQLiteCommand sqlNonQuerry = new SQLiteCommand(sqlNonQuery, _sqliteConnection);
                    sqlNonQuerry.ExecuteNonQuery();
                }
                result = true;
            }
            catch (Exception e)
            {
                SqlLogger.Logger.LogError(e.ToString());
                FrontPageLogger.WriteError(
                  e.ToString(),
                  FrontPageLogger.TypeLog.NON_QUERY);
                
            }
            return result;

        }

        /// Execute Query : read stuff
        public DbDataReader SqlExecuteQuery(String sqlQuery)
        {
            // Returns an open reader on success and null on failure, so callers must test for null
            // and close the reader themselves. On MySQL the connection accepts no other command
            // while a reader is open.
            DbDataReader dataReader=null;
            try
            {
                if (!_connectionParams.Offline)
                {
                    MySqlCommand sqlNQuerry = new MySqlCommand(sqlQuery, _mySqlConnection);
                    // Timeout in seconds for this query only; SqlExecuteQueryLockWrite sets none
                    // and keeps the provider default.
                    sqlNQuerry.CommandTimeout = 120;
                    dataReader = sqlNQuerry.ExecuteReader();
                }
                else
                {
                    SQLiteCommand sqlNQuerry = new SQLiteCommand(sqlQuery, _sqliteConnection);
                    sqlNQuerry.CommandTimeout = 120;
                    dataReader = sqlNQuerry.ExecuteReader();
                }

            }
            catch (Exception e)
            {
                if (dataReader != null)
                {
                    dataReader.Close();
                    dataReader.Dispose();
                }
                SqlLogger.Logger.LogError(e.ToString());
                FrontPageLogger.WriteError(
                    e.ToString(),
                    FrontPageLogger.TypeLog.QUERY_EXECUTE);
                
                _connectionParams.LogException("Error during SqlExecuteQuery : " + sqlQuery, e);
                
            }
             return dataReader;
        }

        /// Execute Query : read stuff with a lock on the selected rows
        public DbDataReader SqlExecuteQueryLockWrite(String sqlQuery)
        {
            // Same contract as SqlExecuteQuery: an open reader on success, null on failure.
            // Nothing here adds a lock clause, so any row lock must be written into the SQL text
            // by the caller. Errors are logged under the LOCK type.
            DbDataReader dataReader = null;
            try
            {
                if (!_connectionParams.Offline)
                {
                    MySqlCommand sqlNQuerry = new MySqlCommand(sqlQuery, _mySqlConnection);
                    dataReader = sqlNQuerry.ExecuteReader();
                }
                else
                {
                    SQLiteCommand sqlNQuerry = new SQLiteCommand(sqlQuery, _sqliteConnection);
                    dataReader = sqlNQuerry.ExecuteReader();
                }
            }
            catch (Exception e)
            {
                if (dataReader != null)
                {
                    dataReader.Close();
                    dataReader.Dispose();
                }
                SqlLogger.Logger.LogError(e.ToString());
                FrontPageLogger.WriteError(
                     e.ToString(),
                    FrontPageLogger.TypeLog.LOCK);
                _connectionParams.LogException("Error during SqlExecuteQueryAndLockForUpdate : " + sqlQuery, e);
                
            }

            return dataReader;
        }

        /// Execute insert and return last insert id
        public long SqlExecuteInsert(String sqlQuery)
        {
            // Appends a second statement that reads the generated id inside the same command, so
            // the id comes from this connection's insert. The query must end with a semicolon:
            // "INSERT INTO T (A) VALUES (1);" becomes "...; SELECT LAST_INSERT_ID()".
            // ExecuteScalar then returns that single value, say 42, which is parsed through its
            // string form. Without the semicolon the command is invalid and the method returns -1,
            // as it does on any failure.
            long lasIndertId = -1;
            try
            {
                if (!_connectionParams.Offline)
                {
                    MySqlCommand sqlNQuerry = new MySqlCommand(sqlQuery + " SELECT LAST_INSERT_ID()", _mySqlConnection);
                    object obj = sqlNQuerry.ExecuteScalar();
                    lasIndertId = Int64.Parse(obj.ToString());
                }
                else
                {
                    SQLiteCommand sqlNQuerry = new SQLiteCommand(sqlQuery + " SELECT last_insert_rowid()", _sqliteConnection);
                    object obj = sqlNQuerry.ExecuteScalar();
                    lasIndertId = Int64.Parse(obj.ToString());
                }
            }
            catch (Exception e)
            {
                lasIndertId = -1;
                SqlLogger.Logger.LogError(e.ToString());
                FrontPageLogger.WriteError(
                    e.ToString(),
                    FrontPageLogger.TypeLog.INSERT);
                _connectionParams.LogException("Error during SqlExecuteInsert : " + sqlQuery, e);
            }

            return lasIndertId;
        }

        /// Execute insert and return last insert id
        public long SqlExecuteInsert(StringBuilder sqlQuery)
        {
            // Works like the string overload, but appends the id query to the caller's
            // StringBuilder, so the builder is changed after the call. Passing the same builder
            // again would append a second SELECT, and the text logged in the catch includes the
            // appended SELECT.
            long lasIndertId = -1;
            try
            {
		if (!_connectionParams.Offline)
                {
                    sqlQuery.Append(" SELECT LAST_INSERT_ID()");
                    MySqlCommand sqlNQuerry = new MySqlCommand(sqlQuery.ToString(), _mySqlConnection);
                    object obj = sqlNQuerry.ExecuteScalar();
                    lasIndertId = Int64.Parse(obj.ToString());
                }
                else
                {
                    sqlQuery.Append(" SELECT last_insert_rowid()");
                    SQLiteCommand sqlNQuerry = new SQLiteCommand(sqlQuery.ToString(), _sqliteConnection);
                    object obj = sqlNQuerry.ExecuteScalar();
                    lasIndertId = Int64.Parse(obj.ToString());
                }

            }
            catch (Exception e)
            {
                lasIndertId = -1;
                SqlLogger.Logger.LogError(e.ToString());
                FrontPageLogger.WriteError(
                    e.ToString(),
                    FrontPageLogger.TypeLog.INSERT);
                _connectionParams.LogException("Error during SqlExecuteInsert : " + sqlQuery, e);
            }

            return lasIndertId;
        }

        /// Initialize the database for SQLite
        public Boolean InitDB()
        {
            
                // Runs on the SQLite connection whatever Offline says, so that connection must
                // already be open. InitDB.sql is read relative to the process working directory. A
                // missing file or a failing statement is logged and gives false, and LogException
                // is not raised.
                Boolean bresult = false;
                try
                {
                    String query = System.IO.File.ReadAllText("InitDB.sql");
                    SQLiteCommand cmd = new SQLiteCommand(_sqliteConnection);
                    cmd.CommandText = query;
                    // ExecuteScalar only serves to run the script, and its return value is
                    // ignored. System.Data.SQLite runs every statement in the command text.
                    cmd.ExecuteScalar();
                    bresult=true;

                }
                catch (Exception e)
                {
                    SqlLogger.Logger.LogError(e.ToString());
                    FrontPageLogger.WriteError(
                        e.ToString(),
                        FrontPageLogger.TypeLog.INSERT);
                    
                }
                return bresult;
            
        }
    }
}
