/*
 * Static source of database connection settings and of config-driven values for the chat port and
 * logging. ConnectionParametersCommon points at a fixed local database file that holds world
 * addresses. GetWorldParameter builds a world connection from a SqlWorldAddress row of that
 * database. ConnectionParameters resolves the world chosen by SetWorldParameter, or falls back to
 * row Id 1. Each setting is computed on first read and cached in a static field, and the
 * NewSqlHandler methods wrap these parameter sets in SqlHandler instances.
 */
using System;
using System.IO;
using Server.Sql;  
using Server.Sql.Object;
using Server.Sql.Table;
using Server.Sql.Filter;
using BitFactory.Logging;

namespace DataBaseLite.DBConfig
{
    public class DBConfig
    {
        /// <summary>
        /// Built once by ConnectionParametersCommon and reused afterwards, so the path is fixed
        /// after the first read.
        /// </summary>
        static private SqlConnectionParameters connectionParameters = null;
        /// <summary>
        /// When true, database files are resolved against the current working directory instead of
        /// the roaming application-data folder.
        /// </summary>
        static private bool debug = false; 
        /// <summary>
        /// Builds the common parameters on first access: the file FootUsCommon.db under a subfolder
        /// of the roaming application-data folder, or under the working directory in debug, opened
        /// with Offline set.
        /// </summary>
        static public SqlConnectionParameters ConnectionParametersCommon
        {
            get
            {
                if (DBConfig.connectionParameters == null)
                {
                    String currentDirectory = Directory.GetCurrentDirectory() + @"\";
                    DBConfig.connectionParameters = new SqlConnectionParameters();

                    if (!debug)
                    {
                        connectionParameters.Database = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\ExampleStudio\FrontPageSportsFootball\" + "FootUsCommon.db";
                    }
                    else
                    { 
                        connectionParameters.Database = currentDirectory + "FootUsCommon.db";
                    }
                    connectionParameters.Offline = true;
                }
                return DBConfig.connectionParameters;
            }
        }

        /// <summary>
        /// The world chosen by SetWorldParameter (the client's world connection); null until then.
        /// </summary>
        static private SqlWorldAddress currentWorldAddress = null;

        /// <summary>
        /// Resolves the chosen world, or the world stored as row Id 1 in the common database
        /// while none is chosen. It throws if that row is missing.
        /// </summary>
        static public SqlConnectionParameters ConnectionParameters
        {
            get
            {
                SqlConnectionParameters currentWorldSqlConnection = null;
                // No world row is cached, so while none is selected, every read queries the common
                // database again for row 1.
                SqlWorldAddress currentSqlWorldAddress = currentWorldAddress ?? SqlQuery.SelectUnique<SqlWorldAddress, SqlTableWorldAddress>(new SqlFilterWorld() { Id = 1 }, ConnectionParametersCommon);

                if (currentSqlWorldAddress != null)
                {
                    currentWorldSqlConnection = GetWorldParameter(currentSqlWorldAddress);
                }

                // Reached only when there is neither a selected world nor a row with Id 1.
                if (currentWorldSqlConnection == null)
                {
                    throw new Exception("No World selected");
                }

                return currentWorldSqlConnection;
            }
        }

        /// <summary>
        /// Copies the read and write servers and places the world's DatabaseRead file name in the
        /// same folder as the common database. A null address still yields a parameter set with
        /// only Offline set, never null.
        /// </summary>
        static public SqlConnectionParameters GetWorldParameter(SqlWorldAddress sqlWorldAddress)
        {
            SqlConnectionParameters currentWorldSqlConnection = new SqlConnectionParameters();
            if (sqlWorldAddress != null)
            {
                string currentDirectory = Directory.GetCurrentDirectory() + @"\";

                currentWorldSqlConnection.ReadServer = sqlWorldAddress.ServerRead;
                currentWorldSqlConnection.WriteServer = sqlWorldAddress.ServerWrite;
                if (!debug)
                {
                    currentWorldSqlConnection.Database = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\ExampleStudio\FrontPageSportsFootball\" + sqlWorldAddress.DatabaseRead;
                }
                else
                {
                    currentWorldSqlConnection.Database = currentDirectory + sqlWorldAddress.DatabaseRead;
                }
                
            }
            currentWorldSqlConnection.Offline = true;
            return currentWorldSqlConnection;
        }

        /// <summary>
        /// Looks up the world row in the common database. An idWorld of 0 is treated as no id, and
        /// the lookup runs with Id left null. Unlike the address overload, this one returns null
        /// when no row matches.
        /// </summary>
        static public SqlConnectionParameters GetWorldParameter(ulong idWorld)
        {
            SqlConnectionParameters currentWorldSqlConnection = null;

            SqlWorldAddress currentSqlWorldAddress;
            if (idWorld != 0)
            {
                currentSqlWorldAddress = SqlQuery.SelectUnique<SqlWorldAddress, SqlTableWorldAddress>(new SqlFilterWorld() { Id = idWorld }, ConnectionParametersCommon);
            }
            else
            {
                currentSqlWorldAddress = SqlQuery.SelectUnique<SqlWorldAddress, SqlTableWorldAddress>(new SqlFilterWorld() { Id = null }, ConnectionParametersCommon);
            }

            if (currentSqlWorldAddress != null)
            {
                currentWorldSqlConnection = GetWorldParameter(currentSqlWorldAddress);
            }
            

            return currentWorldSqlConnection;
        }

        static public SqlWorldAddress GetCurrentWorldAddress()
        {
            return currentWorldAddress;
        }

        /// <summary>
        /// Selects the world that ConnectionParameters and NewSqlHandler() use from then on;
        /// passing null returns to the row-1 fallback.
        /// </summary>
        static public void SetWorldParameter(SqlWorldAddress sqlWorldAddress)
        {
            currentWorldAddress = sqlWorldAddress;
        }

        static private int chatPort = 0;
        
         
        /// <summary>
        /// A value of 0 means not yet read, so a configured port of 0 leads to a new read of the
        /// customConfiguration section on every access.
        /// </summary>
        static public int ChatPort 
        { 
            get
            { 
                if (chatPort==0)
                {
                    CustomConfigurationSection parameterSection = (CustomConfigurationSection)System.Configuration.ConfigurationManager.GetSection("customConfiguration");
                    chatPort = parameterSection.ChatPort;
                }
                return chatPort;
            }
        }

        /// <summary>
        /// Passes on a null parameter set when no world row matches idWorld.
        /// </summary>
        static public SqlHandler NewSqlHandler(ulong idWorld)
        {
            return new SqlHandler(GetWorldParameter(idWorld));
        }

        /// <summary>
        /// Throws through ConnectionParameters when no world can be resolved.
        /// </summary>
        static public SqlHandler NewSqlHandler()
        {
            return new SqlHandler(ConnectionParameters);
        }

        static public SqlHandler NewSqlHandlerCommon()
        {
            return new SqlHandler(ConnectionParametersCommon);
        }

        static private bool? doLog = null;

        /// <summary>
        /// Read from the customConfiguration section and cached once it is non-null.
        /// </summary>
        static public bool? DoLog 
        {
            get
            {
                if (doLog == null)
                {
                    CustomConfigurationSection parameterSection = (CustomConfigurationSection)System.Configuration.ConfigurationManager.GetSection("customConfiguration");
                    doLog = parameterSection.DoLog;
                }
                return doLog;
            }
        }
        
        static private int logServerPort = 0;
        /// <summary>
        /// Read from configuration on first access; as with ChatPort, 0 counts as not yet read.
        /// </summary>
        static public int LogServerPort
        {
            get
            {
                if (logServerPort == 0)
                {
                    CustomConfigurationSection parameterSection = (CustomConfigurationSection)System.Configuration.ConfigurationManager.GetSection("customConfiguration");
                    logServerPort = parameterSection.LogServerPort;
                }
                return logServerPort;
            }
        }

        static private string logServer = null;
        /// <summary>
        /// Read from configuration on first access and cached once it is non-null.
        /// </summary>
        static public string LogServer
        {
            get
            {
                if (logServer == null)
                {
                    CustomConfigurationSection parameterSection = (CustomConfigurationSection)System.Configuration.ConfigurationManager.GetSection("customConfiguration");
                    logServer = parameterSection.LogServer;
                }
                return logServer;
            }
        }

        static Logger logger = null;
        /// <summary>
        /// Built once. DoLog null or false gives a NullLogger. Otherwise a serial socket logger is
        /// created for LogServer and LogServerPort, with format "F" and a Debug threshold, and is
        /// then wrapped in an InsistentLogger with arguments 200 and 60.
        /// </summary>
        static public Logger Logger 
        {
            get
            {
                if (logger == null)
                {
                    if ((bool?)DoLog == null || (bool?)DoLog == false)
                    {
                        logger = new BitFactory.Logging.NullLogger();
                    }
                    else
                    {
                        logger = new BitFactory.Logging.SerialSocketLogger(LogServer, LogServerPort);
                        logger.Formatter.FormatString = "F";
                        logger.SeverityThreshold = BitFactory.Logging.LogSeverity.Debug;
                        logger = new BitFactory.Logging.InsistentLogger(logger, 200, 60);
                    }      
                }
                return logger;
            }
        }

        
    }
}
