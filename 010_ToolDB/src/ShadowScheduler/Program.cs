/*
 * Runs a long-lived game-world scheduler. Main reads the command line and a two-step config file.
 * For the World task it points the shared SQL parameters at that world's database and enters
 * LaunchScheduler. LaunchScheduler checks the configuration with a test query, then builds fresh
 * Program instances: CheckNewWorld finishes world creation hour by hour, and RunScheduler runs the
 * main clock loop. Each pass reads InfoCurrent, runs PLANNED SchedulerTask rows for the current
 * season, day and hour through HandleTask, re-plans overdue RUNNING rows, and advances the clock
 * once the granularity has elapsed. A static named pipe carries hour updates and commands to and
 * from a client.
 */
using System;
using System.Linq;
using System.IO;
using System.Threading;
using BitFactory.Logging;
using Logger = BitFactory.Logging.Logger;
using Tool;
using System.IO.Pipes;
using System.Diagnostics;

using SimulationServer.Simulation;
using SimulationServer.ServerConfig;

using Server.Sql;
using Server.Sql.Table;
using Server.Sql.Filter;
using Server.Sql.Object;

namespace ShadowScheduler
{
    using System.Data;

    /// <summary>
    /// Static members hold process-wide configuration, the pipe and the logger. Instance members
    /// hold the state of one scheduler run, which LaunchScheduler discards whenever it builds a new
    /// instance.
    /// </summary>
    public class Program
    {
        /// <summary>
        /// Names the first command-line argument. Main converts args[0] with Enum.Parse, which
        /// matches these names exactly, including case, and throws on any other text.
        /// </summary>
        private enum Task
        {
            GenerateDraft,
            Draft,
            Player,
            Players,
            TeamPlayers,
            TeamGames,
            Training,
            FirstSeason,
            EndSeason,
            EndDay,
            Faces,
            World
        }
        
        /// <summary>
        /// Filled with defaults and config values by ReadConfig, then switched to one world's
        /// database by InitSqlParameter. Every query in this class passes it.
        /// </summary>
        public static SqlConnectionParameters SqlConnectionParameters = new SqlConnectionParameters();
        public static int PeersDraftPort = 30660;
        /// <summary>
        /// Set from the FaceGen config key. Any value other than the exact text "0" turns it on.
        /// </summary>
        public static bool DoFaceGen = true;
        /// <summary>
        /// Set from NumberThreadMatch and handed to the ScheduleMatch constructor at the start of
        /// each RunScheduler call.
        /// </summary>
        private static int _processCountMatch = 4;
        /// <summary>
        /// Set from NumberThreadAggregate and passed to ScheduleMatch together with the match
        /// count.
        /// </summary>
        private static int _processCountAggregate = 2;
        /// <summary>
        /// Set from StopOnDay. RunScheduler compares it with the integer value of the current
        /// TypeDay and ends the run on a match. TestConfig treats a negative value as off.
        /// </summary>
        private static int _stopOnDay = -1;
        /// <summary>
        /// Set from ReplannedFailed and passed to ScheduleMatch as its third constructor argument.
        /// </summary>
        private static bool _replannedFailed = true;
        /// <summary>
        /// Set from HandleOnlyOneTask. When on, RunScheduler returns false right after the first
        /// planned task it handles.
        /// </summary>
        private static bool _handleOnlyOneTask = false;
        public static bool RunMatchOnMainThread = false;
        public static bool RunDraftOnMainThread = false;
        /// <summary>
        /// Chooses where files are looked up. When false, config and database files come from the
        /// roaming application-data folder. When true, they come from the current directory.
        /// </summary>
        private static bool debug = false;
        /// <summary>
        /// Set only when this instance went through the creation loop in CheckNewWorld.
        /// RunScheduler then only writes hours to the pipe and never reads client commands.
        /// </summary>
        private bool creatingWorld;
        /// <summary>
        /// Set when the Stop flag is seen during world creation. LaunchScheduler uses it to tell a
        /// stop apart from a failed initialisation.
        /// </summary>
        private bool stopped;
        private ScheduleMatch _scheduleMatch;
        /// <summary>
        /// Together with playMatch and idTeamToPlay, this is set from pipe commands in RunScheduler
        /// and read by HandleTask for PLAY_MATCH tasks.
        /// </summary>
        private bool autoMatch;
        private ulong idTeamToPlay;
        private bool playMatch;
        /// <summary>
        /// Each of these three holds the earliest moment the next log line of its kind may be
        /// written. This throttles messages that would otherwise repeat on every 200 ms pass.
        /// </summary>
        private DateTime lastLogOnRunningTask = DateTime.MinValue;
        private DateTime lastLogHandlingTask = DateTime.MinValue;
        private DateTime lastLogWaiting = DateTime.MinValue;
        /// <summary>
        /// Static, so the same pipe and its client connection survive the fresh Program instances
        /// that LaunchScheduler creates. The third argument is the maximum number of server
        /// instances for this pipe name.
        /// </summary>
        private static NamedPipeServerStream pipeServer =
        new NamedPipeServerStream("ClientSchedulerPipe", PipeDirection.InOut, 3);
        /// <summary>
        /// Created lazily by the Logger property on first use.
        /// </summary>
        private static Logger logger = null;

        /// <summary>
        /// Clones the current culture and sets its decimal separator to ".". Number formatting and
        /// parsing on the calling thread then use a dot whatever the OS locale is. Any exception
        /// logs an error and ends the process with exit code 8.
        /// </summary>
        private static void UseDotAsDecimalSeparator()
        {
            try
            {
                System.Globalization.CultureInfo customCulture = (System.Globalization.CultureInfo)System.Globalization.CultureInfo.CurrentCulture.Clone();
                customCulture.NumberFormat.NumberDecimalSeparator = ".";

                System.Threading.Thread.CurrentThread.CurrentCulture = customCulture;
            }
            catch (Exception)
            {
                Program.Logger.LogError("Error while setting EnvironementVariablesSucks");
                Environment.Exit(8);
            }
        }

        /// <summary>
        /// Reads in two steps. The first line of Config.txt must be key=value, and its value plus
        /// ".txt" names the real settings file. That file is then read line by line as key=value
        /// pairs. Keys are compared case-insensitively and values are taken as written. For
        /// example, "numberthreadmatch=6" sets _processCountMatch to 6. Any exception ends the
        /// process with exit code 5: a missing file, an empty file, a first line without '=', or a
        /// non-numeric integer value.
        /// </summary>
        private static void ReadConfig()
        {
            // First set default value
            SqlConnectionParameters.ReadServer = "localhost";
            // Defaults are set before reading, so a key missing from the file keeps these values.
            SqlConnectionParameters.WriteServer = "localhost";
            SqlConnectionParameters.Database = "FootUs";
            // Subscribes the static ExceptionOccured handler so errors reported by the SQL
            // parameters reach the log. Main calls ReadConfig once per process.
            SqlConnectionParameters.ExceptionOccured += ExceptionOccured;

            try
            { 
                // Paths are built with backslashes, in Windows form.
                string filePath = Directory.GetCurrentDirectory()+"\\";
                StreamReader streamReader;
                if (!debug)
                {
                    streamReader = File.OpenText(
                        Environment.GetFolderPath(
                            Environment.SpecialFolder.ApplicationData)
                        + "\\ExampleStudio\\FrontPageSportsFootball\\"
                        + "Config.txt");
                }
                else
                {
                    streamReader = File.OpenText(filePath + "Config.txt");
                }

                string line = null;
                line = streamReader.ReadLine();
                // Only the text between the first and second '=' is used as the settings file
                // name.
                string[] values = line.Split('=');
                string configFile = values[1];
                if (!debug)
                {
                    streamReader = File.OpenText(
                        Environment.GetFolderPath(
                            Environment.SpecialFolder.ApplicationData)
                        + "\\ExampleStudio\\FrontPageSportsFootball\\"
                        + configFile + ".txt");
                }
                else
                {
                    streamReader = File.OpenText(filePath + configFile + ".txt");
                }

                // Reads the settings file until ReadLine returns null at end of file.
                while ((line = streamReader.ReadLine()) != null)
                {
                    values = line.Split('=');
                    // Lines without '=' are skipped. For a value that itself contains '=', only
                    // the text before that second '=' is kept.
                    if (values.Length >= 2)
                    {
                        // Only the key is lower-cased. Values keep their case, so "FaceGen=0"
                        // disables face generation but a value such as "00" still enables it.
                        values[0] = values[0].ToLowerInvariant();
                        if (values[0] == "DatabaseReadServer".ToLowerInvariant())
                        {
                            SqlConnectionParameters.ReadServer = values[1];
                        }

                        if (values[0] == "DatabaseWriteServer".ToLowerInvariant())
                        {
                            SqlConnectionParameters.WriteServer = values[1];
                        }

                        // DatabaseName is turned into a full file path. It is joined to the
                        // application-data folder, or to the current directory in debug mode.
                        if (!debug)
                        {
                            if (values[0] == "DatabaseName".ToLowerInvariant())
                            {
                                SqlConnectionParameters.Database = 
                                    Environment.GetFolderPath(
                                    Environment.SpecialFolder.ApplicationData)
                                    + "\\ExampleStudio\\FrontPageSportsFootball\\"
                                    + values[1];
                            }
                        }
                        else
                        {
                            if (values[0] == "DatabaseName".ToLowerInvariant())
                            {
                                SqlConnectionParameters.Database = filePath + values[1];
                            }
                        }

                        if (values[0] == "FaceGen".ToLowerInvariant())
                        {
                            DoFaceGen = values[1] != "0";
                        }

                        if (values[0] == "NumberThreadMatch".ToLowerInvariant())
                        {
                            // int.Parse throws on a non-numeric value, which sends control to the
                            // catch block and exit code 5.
                            _processCountMatch = int.Parse(values[1]);
                        }

                        if (values[0] == "NumberThreadAggregate".ToLowerInvariant())
                        {
                            _processCountAggregate = int.Parse(values[1]);
                        }

                        // Debug Options
                        if (values[0] == "ReplannedFailed".ToLowerInvariant())
                        {
                            _replannedFailed = values[1] != "0";
                        }

                        if (values[0] == "HandleOnlyOneTask".ToLowerInvariant())
                        {
                            _handleOnlyOneTask = values[1] != "0";
                        }

                        if (values[0] == "StopOnDay".ToLowerInvariant())
                        {
                            _stopOnDay = int.Parse(values[1]);
                        }

                        if (values[0] == "RunMatchOnMainThread".ToLowerInvariant())
                        {
                            RunMatchOnMainThread = values[1] != "0";
                        }   

                        // The sense is inverted here. A value of "0" sets RunDraftInAThread to
                        // true, and any other value sets it to false.
                        if (values[0] == "RunDraftOnMainThread".ToLowerInvariant())
                        {
                            DraftSchedulerThread.RunDraftInAThread = values[1] == "0";
                        }

                        if (values[0] == "MaxQuarter".ToLowerInvariant())
                        {
                            // MaxQuarter and QuarterDuration are written into the global Constant
                            // class, so they affect every simulation run by this process.
                            Constant.MaxQuarter = int.Parse(values[1]);
                        }

                        if (values[0] == "QuarterDuration".ToLowerInvariant())
                        {
                            Constant.QuarterDuration = int.Parse(values[1]);
                        }

                    }
                }
            }
            catch (Exception e)
            {
                Logger.LogError("Error while reading config.txt : " + e.Message);
                Environment.Exit(5);
            }

            // Publishes the parameters to ServerConfiguration after all keys are read. Code
            // outside this class that reads ServerConfiguration then sees the configured servers.
            ServerConfiguration.ConnectionParameters = SqlConnectionParameters;
            DisplaySqlConf();

            // A read server of exactly this host combined with the default database name only
            // prints a warning and pauses three seconds. Startup still continues.
            if (SqlConnectionParameters.ReadServer == "sql.contoso.example" && SqlConnectionParameters.Database == "FootUs")
            {
                Console.WriteLine("If you see this message, you shouldn't be proud .... ");
                Console.WriteLine("Please, don't sully this clean and small database :)");
                Thread.Sleep(3000);
            }
        }

        /// <summary>
        /// Show Sql Config
        /// </summary>
        public static void DisplaySqlConf()
        {
            // Called after ReadConfig and again after InitSqlParameter, so the log shows both the
            // common and the world-specific settings.
            Logger.LogInfo("CONFIG :");
            Logger.LogInfo("Database : " + SqlConnectionParameters.Database);
            Logger.LogInfo("ReadServer : " + SqlConnectionParameters.ReadServer);
            Logger.LogInfo("WriteServer : " + SqlConnectionParameters.WriteServer);
            Logger.LogInfo(" ");
        }

        /// <summary>
        /// Init Sql parameters
        /// </summary>
        public static void InitSqlParameter(ulong idWorld)
        {
            // The lookup runs with the parameters from ReadConfig, which still point at the common
            // database that holds the world address table.
            SqlFilterWorld filterWorld = new SqlFilterWorld();
            filterWorld.Id = idWorld;
            SqlWorldAddress sqlWorld = SqlQuery.SelectUnique<SqlWorldAddress, SqlTableWorldAddress>(filterWorld, SqlConnectionParameters);

            // An unknown world id logs an error and ends the process with exit code 9.
            if (sqlWorld == null)
            {
                Logger.LogError("UNKNOW WORLD : " + idWorld);
                Environment.Exit(9);
            }

            string filePath = Directory.GetCurrentDirectory() + "\\";

            // The common database name must be copied into DatabaseCommon before Database is
            // overwritten below. Otherwise it would be lost.
            SqlConnectionParameters.DatabaseCommon = SqlConnectionParameters.Database;

            if (!debug)
            {
                SqlConnectionParameters.Database =
                    Environment.GetFolderPath(
                    Environment.SpecialFolder.ApplicationData)
                    + "\\ExampleStudio\\FrontPageSportsFootball\\"
                    + sqlWorld.DatabaseRead ;
            }
            else
            {
                SqlConnectionParameters.Database = filePath + sqlWorld.DatabaseRead;
            }

            // The world row also overrides both servers, so every later query in this process goes
            // to that world's read and write servers.
            SqlConnectionParameters.ReadServer = sqlWorld.ServerRead;
            SqlConnectionParameters.WriteServer = sqlWorld.ServerWrite;
            DisplaySqlConf();
        }

        /// <summary>
        /// Opens a connection, selects InfoCurrent, and requires a successful status and at least
        /// one row. It then logs the first row's granularity and the active settings. On any
        /// failure it returns false, and LaunchScheduler then exits with code 3.
        /// </summary>
        private static bool TestConfig()
        {
            Logger.LogInfo("TEST CONFIG :");
            try
            {
                string message = "Test reading database";

                var sqlHandler = new SqlHandler(SqlConnectionParameters);
                var tableInfoCurrent = new SqlTableInfoCurrent(sqlHandler);
                SqlDictionaryInfoCurrent sqlInfoCurrent;
                try
                {
                    // Only this inner try guards the connection open and the select. A failure
                    // here returns false with an "Error Opening Connection" message.
                    sqlHandler.OpenConnection();
                    sqlInfoCurrent =
                        tableInfoCurrent.Select(new SqlFilter()) as SqlDictionaryInfoCurrent;
                }
                catch (Exception e)
                {
                    Logger.LogError(message + " Error Opening Connection " + e.Message);
                    return false;
                }

                // If Select returned something other than a SqlDictionaryInfoCurrent, the "as"
                // cast above gives null. This line then throws, and the outer catch turns that
                // into false.
                if (!sqlInfoCurrent.StatusInfoValue.Status)
                {
                    Logger.LogError(
                        "Error select InfoCurrent " +
                        sqlInfoCurrent.StatusInfoValue.Message);
                    return false;
                }

                if (sqlInfoCurrent.Data.Count == 0)
                {
                    Logger.LogError("Error InfoCurrent : no row available");
                    return false;
                }

                var current = sqlInfoCurrent.Data.Values.ElementAt(0);
                var granularity = current.Granularity.Value;
                Logger.LogInfo("Granularity in world " + current.IdWorld +" is " + granularity);

                Logger.LogInfo(message + " ... OK");
                sqlHandler.TerminateConnection();
                Logger.LogInfo("");
                Logger.LogInfo("SPECIFIC SETTINGS:");
                Logger.LogInfo("Simulation MaxQuarter      = " + Constant.MaxQuarter);
                Logger.LogInfo("Simulation QuarterDuration = " + Constant.QuarterDuration);
                Logger.LogInfo("Number of process for Match = " + _processCountMatch);
                Logger.LogInfo("Number of process for Aggregation = " + _processCountAggregate);
                Logger.LogInfo("Replanned match failed = " + _replannedFailed);
                if (_handleOnlyOneTask)
                    Logger.LogWarning("Debug Option : handle only one task");
                if (_stopOnDay >= 0)
                    Logger.LogWarning("Debug Option : Scheduler will stop on day #" + _stopOnDay);
                if (RunMatchOnMainThread)
                    Logger.LogWarning("Debug Option : Simulation on main thread");

                Logger.LogInfo("");

                return true;
            }
            catch (Exception e)
            {
                Logger.LogError("TEST CONFIG failed ! program exits. (reason is :" + e.Message + ")");
                return false;
            }
        }

        /// <summary>
        /// Logs every argument, then requires at least two. The one exception is a single
        /// "runtests" in any case. Otherwise the process exits with code 7. The decimal separator
        /// and config are set up before any task runs, because every path below queries the
        /// database.
        /// </summary>
        public static void Main(string[] args)
        {
            Logger.LogInfo("ARGUMENT : ");
            int index;
            for (index = 0; index < args.Length; index++)
            {
                Logger.LogInfo("ARG " + index + " : " + args[index]);
            }
            // Check if args has necessary number of argument
            if (args.Length < 2 && !(args.Length == 1 && args[0].ToLowerInvariant() == "runtests"))
            {
                Logger.LogError("NOT ENOUGH ARGUMENT : LEAVE SCHEDULER");
                Environment.Exit(7);
            }

            UseDotAsDecimalSeparator();
            ReadConfig();

            // The earlier argument check allows exactly one argument only when it is "runtests".
            // So this branch always runs the tests and exits with their result.
            if (args.Length == 1)
            {
                if (args[0].ToLowerInvariant() == "runtests")
                {
                    var result = RunTests();
                    Environment.Exit(result);
                }
            }

            // For Debug
            CreateLogReceiver();

            // Check for Admin task
            Task task = (Task)Enum.Parse(typeof(Task), args[0]);
            // Only Task.World starts the scheduler in this method.
            switch (task)
            {
                case Task.World:
                    {
                        if (args.Length < 2)
                        {
                            // Bad Argument Bye 
                            return;
                        }

                        // ulong.Parse throws on a non-numeric world id, and Main then ends with
                        // that exception.
                        ulong idWorld = ulong.Parse(args[1]);
                        InitSqlParameter(idWorld);
                        LaunchScheduler();
                    }
                break;
                case Task.Draft:
                    {
                        if (args.Length < 3)
                        {
                            // Bad Argument
                            return;
                        }                        
                    }
                break;
                case Task.GenerateDraft :
                        if (args.Length < 3)
                        {
                            // Bad Argument
                            return;
                        }
                    break;

                case Task.Players:
                        if (args.Length < 2)
                        {
                            // Bad Argument
                            return;
                        }                                                
                    break;
                
                case Task.TeamPlayers :
                        if (args.Length < 2)
                        {
                            // Bad Argument
                            return;
                        }                                
                    break;
                
                case Task.TeamGames :
                        if (args.Length < 2)
                        {
                            // Bad Argument
                            return;
                        }                                
                    break;
                case Task.Training :
                        if (args.Length < 2)
                        {
                            // Bad Argument
                            return;
                        }                                                
                    break;
                case Task.FirstSeason:
                        if (args.Length < 2)
                        {
                            // Bad Argument
                            return;
                        }                                                
                    break;
                
                case Task.EndSeason :
                        if (args.Length < 2)
                        {
                            // Bad Argument
                            return;
                        }                           
                    break;
                case Task.EndDay :
                        if (args.Length < 2)
                        {
                            // Bad Argument
                            return;
                        }                           
                    break;
                case Task.Faces:
                    break;
                case Task.Player :
                        if (args.Length < 1)
                        {
                            // Bad Argument
                            return;
                        }         
                    break;
            }                        
        }

        /// <summary>
        /// Exits with code 3 if TestConfig fails. Each pass builds a new Program, so instance state
        /// resets while the static pipe, logger and parameters persist. RunScheduler only ever
        /// returns false, which ends the loop. CheckNewWorld ends it on a stop. Any exception is
        /// logged and ends it too. The loop only repeats after a failed world initialisation.
        /// </summary>
        public static void LaunchScheduler()
        {
            if (!TestConfig())
            {
                Logger.LogError("TEST FAILED ");
                Environment.Exit(3);
            }
            while (true)
            {
                try 
                {
                    Program scheduler= new Program();

                    // A false result from CheckNewWorld means a stop, which ends the scheduler,
                    // or a failed init. After a failed init the loop starts again with a new
                    // Program instance and retries at once.
                    if (scheduler.CheckNewWorld())
                    {
                        if (scheduler.RunScheduler() == false)
                        {
                            break;
                        }
                    }
                    else if (scheduler.stopped)
                    {
                        break;
                    }
                }
                catch (Exception e)
                {
                    Logger.LogError("SCHEDULER FAILED " + e);
                    Logger.LogError ("SCHEDULER STACK " + e.StackTrace);
                    Logger.LogError("SCHEDULER MESSAGE " + e.Message);
                    break;
                }
            }

            Logger.LogError("SCHEDULER LEAVE ");
        }

        /// <summary>
        /// A Day above 0 means the world already exists, and it returns true at once without
        /// setting creatingWorld. Day 0 means creation is in progress. Hour 0 additionally means
        /// the first tasks were never seeded, so InitNewTask seeds them and moves Hour to 1. The
        /// loop then walks the creation hours and returns true once Day leaves 0. It returns false
        /// on a failed seed or a Stop flag.
        /// </summary>
        public bool CheckNewWorld()
        {
            var sqlInfoCurrent = SqlQuery.SelectUnique<SqlInfoCurrent, SqlTableInfoCurrent>(
                new SqlFilter(),
                SqlConnectionParameters);

            // No Creation needed
            if (sqlInfoCurrent.Day > 0)
            {
                return true;
            }

            // InitTask needed
            if (sqlInfoCurrent.Hour == 0)
            {
                Logger.LogInfo("Init New World Task ...");
                // InitNewTask commits nothing on failure, so Hour stays 0 in the database. The
                // next pass of LaunchScheduler seeds again.
                if (!InitNewTask(sqlInfoCurrent))
                {
                    Logger.LogError("...Init New World Task Failed");
                    return false;
                }
                else
                {
                    Logger.LogInfo("...Init New World Task Ok");
                }
            }

            Logger.LogInfo("Start Loop World creation ...");
            while (sqlInfoCurrent.Day == 0)
            {
                // Reloaded at the top of each pass so a Stop flag or a change made by another
                // process is seen. The loop condition itself tests the local copy after the update
                // below.
                sqlInfoCurrent = SqlQuery.SelectUnique<SqlInfoCurrent, SqlTableInfoCurrent>(
                    new SqlFilter(),
                    SqlConnectionParameters);
                
                if (sqlInfoCurrent.Stop.Value)
                {
                    Logger.LogInfo(sqlInfoCurrent.IdWorld + ": Stop Scheduler message ");
                    this.stopped = true;
                    return false;
                }

                Logger.LogInfo(sqlInfoCurrent.IdWorld + ": Creating world, Hour  " + sqlInfoCurrent.Hour);

                // WaitForConnection blocks until a client connects, so world creation does not
                // advance without a pipe client.
                if (!pipeServer.IsConnected)
                {
                    pipeServer.WaitForConnection();
                }
                StreamString pipeStream = new StreamString(pipeServer);
                // Sends the current creation hour as plain text.
                pipeStream.WriteString(sqlInfoCurrent.Hour.ToString());

                var sqlFilter = new SqlFilterSchedulerTask();
                sqlFilter.IdWorld = sqlInfoCurrent.IdWorld;
                sqlFilter.Season = sqlInfoCurrent.Season;
                sqlFilter.Day = sqlInfoCurrent.Day;
                sqlFilter.Hour = sqlInfoCurrent.Hour;
                SqlDictionarySchedulerTask sqlDictionary =
                    SqlQuery.Select<SqlTableSchedulerTask, SqlDictionarySchedulerTask>(
                    sqlFilter,
                    SqlConnectionParameters);
                // Unlike RunScheduler, the filter here has no status. Every task of this hour that
                // is not DONE is handled, including FAILED or RUNNING ones.
                foreach (SqlSchedulerTask value in sqlDictionary.Data.Values)
                {
                    // Only non Done Task
                    if (value.TypeStatus != TypeStatus.DONE)
                    {
                        HandleTask(value, sqlInfoCurrent);
                    }
                }

                // For example, Hour 24 becomes 25, which exceeds 24. So Hour resets to 0 and Day
                // becomes Monday, the value is saved, and the while condition ends the loop.
                sqlInfoCurrent.Hour = sqlInfoCurrent.Hour + 1;
                if (sqlInfoCurrent.Hour > 24)
                {
                    sqlInfoCurrent.Hour = 0;
                    sqlInfoCurrent.Day = TypeDay.Monday;
                }

                // Saves the new hour so a restart resumes from it. Tasks are then picked for the
                // next hour after a 500 ms pause.
                SqlQuery.Update<SqlTableInfoCurrent>(sqlInfoCurrent, SqlConnectionParameters);
                Thread.Sleep(500);
            }
            
            UpdatePosition();
            this.creatingWorld = true;
            Logger.LogInfo(" ... World Creation Ok");
            return true;
        }

        /// <summary>
        /// Init First task
        /// </summary>
        /// <param name="sqlInfoCurrent"> Reference of current world </param>
        /// <returns> sucess flag </returns>
        private bool InitNewTask(SqlInfoCurrent sqlInfoCurrent)
        {
            // Seeds all leagues inside one transaction. For each league, the team, player, season
            // and first-task steps run only while every earlier step has succeeded. After the
            // first failure the remaining iterations do nothing. Hour 1 is written in the same
            // transaction. The commit happens only if everything succeeded; otherwise it rolls
            // back, so no partial seeding is kept.
            var sqlHandler = new SqlHandler(SqlConnectionParameters);
            sqlHandler.OpenConnection();
            sqlHandler.StartTransaction();

            bool sucess = true;

            // Walks every TypeLeague value from PRO to COLLEGE in enum order.
            for (TypeLeague league = TypeLeague.PRO; league <= TypeLeague.COLLEGE; league++)
            {
                Logger.LogInfo(sqlInfoCurrent.IdWorld + ":Init New Task... " + league);

                if (sucess)
                {
                    Logger.LogInfo(sqlInfoCurrent.IdWorld + ":Add Team Task...");
                    var task = new ScheduleGenerateTeam();
                    sucess = task.InitTask(sqlInfoCurrent.IdWorld.Value, sqlInfoCurrent.Season.Value, league, sqlHandler);
                }

                if (sucess)
                {
                    Logger.LogInfo(sqlInfoCurrent.IdWorld + ":Add Player Task...");
                    var task = new ScheduleGeneratePlayer();
                    sucess = task.InitTask(sqlInfoCurrent.IdWorld.Value, sqlInfoCurrent.Season.Value, league, sqlHandler);
                }

                if (sucess)
                {
                    Logger.LogInfo(sqlInfoCurrent.IdWorld + ":Add Season Task...");
                    var task = new ScheduleSeason();
                    sucess = task.InitTask(sqlInfoCurrent.IdWorld.Value, sqlInfoCurrent.Season.Value, league, true, sqlHandler);
                }

                if (sucess)
                {
                    Logger.LogInfo(sqlInfoCurrent.IdWorld + ":Add First Task...");
                    var task = new ScheduleFirstTask();
                    sucess = task.InitTask(sqlInfoCurrent.IdWorld.Value, sqlInfoCurrent.Season.Value, league, true, sqlHandler);
                }
            }

            sqlInfoCurrent.Hour = 1;
            // The && skips the InfoCurrent update entirely once any seeding step has failed.
            sucess = sucess && SqlQuery.Update<SqlTableInfoCurrent>(sqlInfoCurrent, sqlHandler).Status;

            if (sucess)
            {
                sqlHandler.CommitTransaction();
            }
            else
            {
                sqlHandler.RollbackTransaction();
            }

            sqlHandler.TerminateConnection();
            return sucess;
        }

        /// <summary>
        /// Loads every PRO player, computes each one's manager average, and sorts by ascending
        /// Average. Each player then gets a 1-based rank from a counter picked by PlayerType. For
        /// example, three QBs with averages 70, 55 and 80 get Position 2, 1 and 3. Types with no
        /// case below keep their Position. All players are written back in one update. This runs
        /// after world creation and at every new day.
        /// </summary>
        public void UpdatePosition()
        {        
            // Update Position Offeree
            SqlFilterPlayer filterPlayer = new SqlFilterPlayer();
            filterPlayer.League = TypeLeague.PRO;

            SqlDictionaryPlayer playerDico = SqlQuery.Select<SqlTablePlayer, SqlDictionaryPlayer>(filterPlayer, SqlConnectionParameters);

            foreach (SqlPlayer p in playerDico.DataList)
            {
                p.SetManagerAverage();
            }

            // OrderBy is a stable sort, so players with equal averages keep the order in which
            // they were loaded.
            playerDico.DataList = playerDico.DataList.OrderBy(p => p.Average).ToList();

            long positionQB = 0;
            long positionRB = 0;
            long positionFB = 0;
            long positionTE = 0;
            long positionWR = 0;
            long positionC = 0;
            long positionG = 0;
            long positionT = 0;
            long positionP = 0;
            long positionK = 0;
            long positionLS = 0;
            long positionD = 0;
            long positionCB = 0;
            long positionS = 0;
            long positionOLB = 0;
            long positionILB = 0;
            long positionLB = 0;

            foreach (SqlPlayer p in playerDico.DataList)
            {
                // Called for every player before Position is overwritten, including types that no
                // case below matches.
                p.KeepPosition();
                switch (p.PlayerType)
                {
                    case Player_Type.QB:
                        positionQB++;
                        p.Position = positionQB;
                        break;
                    case Player_Type.HB:
                        positionRB++;
                        p.Position = positionRB;
                        break;
                    case Player_Type.FB:
                        positionFB++;
                        p.Position = positionFB;
                        break;
                    case Player_Type.TE:
                        positionTE++;
                        p.Position = positionTE;
                        break;
                    case Player_Type.WR:
                        positionWR++;
                        p.Position = positionWR;
                        break;
                    case Player_Type.C:
                        positionC++;
                        p.Position = positionC;
                        break;
                    case Player_Type.G:
                        positionG++;
                        p.Position = positionG;
                        break;
                    case Player_Type.T:
                        positionT++;
                        p.Position = positionT;
                        break;
                    case Player_Type.P:
                        positionP++;
                        p.Position = positionP;
                        break;
                    case Player_Type.K:
                        positionK++;
                        p.Position = positionK;
                        break;
                    case Player_Type.DT:
                        positionLS++;
                        p.Position = positionLS;
                        break;
                    case Player_Type.DE:
                        positionD++;
                        p.Position = positionD;
                        break;
                    case Player_Type.CB:
                        positionCB++;
                        p.Position = positionCB;
                        break;
                    case Player_Type.FS:
                        positionS++;
                        p.Position = positionS;
                        break;
                    case Player_Type.OLB:
                        positionOLB++;
                        p.Position = positionOLB;
                        break;
                    case Player_Type.MLB:
                        positionILB++;
                        p.Position = positionILB;
                        break;
                    case Player_Type.SS:
                        positionLB++;
                        p.Position = positionLB;
                        break;
                }                
            }

            // A single bulk update writes every loaded player, whether or not the Position
            // changed.
            SqlQuery.Update<SqlTablePlayer, SqlPlayer>(playerDico, Program.SqlConnectionParameters);
        }

        /// <summary>
        /// To Handle Ternaty Task
        /// </summary>
        public bool RunScheduler()
        {
            // Returns only false, on a Stop flag, the StopOnDay option, a failed query or update,
            // the one-task option, or a failed hourly task. Otherwise it loops forever. Each pass
            // first exchanges pipe messages. It then handles PLANNED tasks for the current hour
            // and restarts the pass. Failing that, it re-plans overdue RUNNING tasks and restarts.
            // Failing both, it advances the clock once Date plus Granularity has passed.
            Logger.LogInfo("Start Scheduler Loop ");
            // One ScheduleMatch serves the whole run. Its canLaunchMatch flag decides whether a
            // pass reads InfoCurrent at all.
            _scheduleMatch = new ScheduleMatch(_processCountMatch, _processCountAggregate, _replannedFailed);
            // Starts at 0, and running-world hours move from 1 to 24, so the first pass always
            // reports the hour to the client.
            int oldHour = 0;
            bool updateGran = false;//to avoid spamming in the pipe during long granularity.
            while (true)
            {
                var sqlTaskFilter = new SqlFilterSchedulerTask();
                sqlTaskFilter.TypeStatus = TypeStatus.PLANNED;

                SqlDictionaryInfoCurrent sqlInfoCurrentDictionary;

                // While matches cannot launch, an empty dictionary stands in, so the pass does no
                // work and only sleeps 200 ms.
                if (_scheduleMatch.canLaunchMatch)
                {
                    sqlInfoCurrentDictionary =
                        SqlQuery.Select<SqlTableInfoCurrent, SqlDictionaryInfoCurrent>(
                        SqlConnectionParameters);

                    if (!sqlInfoCurrentDictionary.StatusInfoValue.Status)
                    {
                        Logger.LogError("Error select InfoCurrent " + sqlInfoCurrentDictionary.StatusInfoValue.Message);
                        return false;
                    }
                }
                else
                { 
                    sqlInfoCurrentDictionary = new SqlDictionaryInfoCurrent(); 
                }

                // Only one info current for the Database
                foreach (SqlInfoCurrent sqlInfo in sqlInfoCurrentDictionary.Data.Values)
                {
                    if (sqlInfo.Stop.Value)
                    {
                        Logger.LogInfo(sqlInfo.IdWorld + ": Stop Scheduler message ");
                        return false;
                    }
                    // Compares against the integer value of the TypeDay, so StopOnDay must be
                    // given as that number.
                    if (_stopOnDay == (int)sqlInfo.Day.Value)
                    {
                        Logger.LogError("End of program (Debug Option : stopOnDay #" + _stopOnDay);
                        return false;
                    }

                    // Wraps the same shared pipe anew on each pass.
                    StreamString pipeStream = new StreamString(pipeServer);

                    // After a creation run the scheduler only writes hours. At hour 8 on Friday it
                    // sends the completion text and disconnects the client.
                    if (this.creatingWorld)
                    {
                        if (sqlInfo.Hour.Value == 8 && sqlInfo.Day.Value == TypeDay.Friday)
                        {
                            pipeStream.WriteString("World Creation Complete !");
                            pipeServer.Disconnect();
                            Thread.Sleep(100);
                        }
                        else
                        {
                            pipeStream.WriteString(sqlInfo.Hour.ToString());
                        }
                    }
                    else
                    {
                        // Outside creation, each pass blocks until a client is connected and then
                        // reads exactly one command before answering. The client's messages
                        // therefore pace this loop.
                        if (!pipeServer.IsConnected)
                        {
                            pipeServer.WaitForConnection();
                        }
                        string message = pipeStream.ReadString();
                        // EndScheduler disconnects and aborts the current thread. The resulting
                        // ThreadAbortException leaves this method instead of a return value.
                        if (message.Equals("EndScheduler"))
                        {
                            pipeServer.Disconnect();
                            Thread.CurrentThread.Abort();
                        }
                        else if (message.Equals("PlayMatch"))
                        {
                            this.playMatch = true;
                            this.autoMatch = true;
                            this.idTeamToPlay = 0;
                        }
                        else if (message.Split("=".ToCharArray())[0].Equals("PlayTeam"))
                        {
                            this.playMatch = true;
                            this.autoMatch = false;
                            this.idTeamToPlay = UInt64.Parse(message.Split("=".ToCharArray())[1]);
                        }
                            
                        // Sends the hour number only when it changed since the last reply, and
                        // "SameHour" otherwise. Every command read therefore gets exactly one
                        // answer.
                        if (oldHour != sqlInfo.Hour.Value)
                        {
                            oldHour = (int)sqlInfo.Hour.Value;
                            pipeStream.WriteString(oldHour.ToString());
                        }
                        else
                            pipeStream.WriteString("SameHour");

                        if (sqlInfo.Hour.Value == 16)// analyse starting players table each new day
                        {
                            SqlQuery.Analyze(new SqlTablePlayer(), Program.SqlConnectionParameters);
                        }
                        else if (sqlInfo.Hour.Value == 1) // end match
                        {
                            // At hour 1 playMatch is cleared, so the client must send a new play
                            // command before matches run again.
                            playMatch = false;
                        }
                    }



                    DateTime now = DateTime.Now;

                    // Restricts the task query to this world's current season, day and hour, and
                    // to PLANNED status.
                    sqlTaskFilter.IdWorld = sqlInfo.IdWorld;
                    sqlTaskFilter.Season = sqlInfo.Season;
                    sqlTaskFilter.Day = sqlInfo.Day;
                    sqlTaskFilter.Hour = sqlInfo.Hour;
                    sqlTaskFilter.TypeStatus = TypeStatus.PLANNED;

                    SqlDictionarySchedulerTask sqlDictionary =
                        SqlQuery.Select<SqlTableSchedulerTask, SqlDictionarySchedulerTask>(
                        sqlTaskFilter,
                        SqlConnectionParameters);

                    if (!sqlDictionary.StatusInfoValue.Status)
                    {
                        Logger.LogError(sqlInfo.IdWorld + ": Error select SchedulerTask Planned " +
                            sqlDictionary.StatusInfoValue.Message);
                        return false;
                    }

                    // While any planned task remains for this hour, the pass restarts here. The
                    // running check and the clock advance below are skipped.
                    if (sqlDictionary.Data.Count > 0)
                    {
                        // log every <period>
                        int period = 10;
                        // When the log runs, it lists each planned task and pushes the next
                        // allowed log time 10 seconds ahead.
                        if (DateTime.Now > this.lastLogHandlingTask)
                        {
                            Logger.LogInfo(
                                sqlInfo.IdWorld 
                                + ": Handling " + sqlDictionary.Data.Count 
                                + " task(s) For Season " + sqlInfo.Season
                                + ", Day " + sqlInfo.Day
                                + ", Hour " + sqlInfo.Hour 
                                + " (message every "+period+"s)");

                            foreach (var task in sqlDictionary.Data.Values)
                            {
                                Logger.LogInfo(" * " + task.TypeTask + " League " + task.TypeLeague);
                            }

                            this.lastLogHandlingTask = DateTime.Now.AddSeconds(period);
                        }
                        foreach (SqlSchedulerTask sqlSchedulerTask in sqlDictionary.Data.Values)
                        {
                            HandleTask(sqlSchedulerTask, sqlInfo);
                            if(_handleOnlyOneTask)
                            {
                                Logger.LogError("End of program (Debug Option : handle only one task)");
                                return false;
                            }
                        }
                        continue;
                    }

                    sqlTaskFilter.TypeStatus = TypeStatus.RUNNING;

                    SqlDictionarySchedulerTask sqlDictionaryRunning =
                        SqlQuery.Select<SqlTableSchedulerTask, SqlDictionarySchedulerTask>(
                        sqlTaskFilter,
                        SqlConnectionParameters);

                    if (!sqlDictionaryRunning.StatusInfoValue.Status)
                    {
                        Logger.LogError(sqlInfo.IdWorld + ": Error select SchedulerTask Running " +
                            sqlDictionaryRunning.StatusInfoValue.Message);
                        return false;
                    }

                    // Running tasks also hold the clock. The warning lists each task's seconds
                    // until DateEnd, which is negative once it is overdue.
                    if (sqlDictionaryRunning.Data.Count > 0)
                    {
                        // log every <period>
                        int period = 10;
                        if (DateTime.Now > this.lastLogOnRunningTask)
                        {
                            Logger.LogWarning(
                                "Waiting for " + sqlDictionaryRunning.Data.Count
                                + " task(s) to finish (next warning in "+ period+" seconds)");

                            foreach (var task in sqlDictionaryRunning.Data.Values)
                            {
                                Logger.LogWarning("   * " + task.TypeTask + " League "
                                    + task.TypeLeague + " during " + (int)(task.DateEnd - DateTime.Now).TotalSeconds
                                     +" seconds");
                            }

                            this.lastLogOnRunningTask = DateTime.Now.AddSeconds(period);
                        }

                        foreach (SqlSchedulerTask sqlSchedulerTask in sqlDictionaryRunning.Data.Values)
                        {
                            // A running task whose DateEnd has passed is set back to PLANNED. For
                            // example, a DateEnd of 12:00:05 checked at 12:00:10 is re-planned,
                            // and the next pass runs it again.
                            if (sqlSchedulerTask.DateEnd < now)
                            {
                                Logger.LogWarning(
                                    sqlInfo.IdWorld
                                    + ": Task Re-Planned " + sqlSchedulerTask.TypeTask + " League " + sqlSchedulerTask.TypeLeague);
                                sqlSchedulerTask.TypeStatus = TypeStatus.PLANNED;
                                SqlQuery.Update<SqlTableSchedulerTask>(sqlSchedulerTask, SqlConnectionParameters);
                            }
                        }
                        continue;
                    }

                    // For example, Date 10:00:00 with Granularity 3600 gives 11:00:00. Date then
                    // moves to that computed time rather than to now, so a late check does not
                    // shift later hours. A long backlog advances one hour per pass.
                    DateTime update = sqlInfo.Date.Value.AddSeconds(sqlInfo.Granularity.Value);

                    if (now > update)
                    {
                        sqlInfo.Date = update;
                        // Hour 24 rolls over to 1 on a new day. World creation, by contrast,
                        // resets the hour to 0.
                        if (sqlInfo.Hour >= 24)
                        {                            
                            sqlInfo.Hour = 1;
                            // D27 is the last day of a season. After it the season number
                            // goes up by one and the day restarts at Monday. Any other day simply
                            // moves to the next TypeDay value, so the enum order is the calendar
                            // order.
                            if (sqlInfo.Day == TypeDay.D27)
                            {
                                Logger.LogInfo(sqlInfo.IdWorld + ": End Season Tasks");
                                sqlInfo.Season = sqlInfo.Season + 1;
                                sqlInfo.Day = TypeDay.Monday;
                                Logger.LogInfo(sqlInfo.IdWorld + ": New Season ... "  + sqlInfo.Season);
                                Logger.LogInfo(sqlInfo.IdWorld + ": New Day ... "     + sqlInfo.Day);
                                Logger.LogInfo(sqlInfo.IdWorld + ": New Hour ... "    + sqlInfo.Hour);
                            }
                            else
                            {
                                // Moves to the next TypeDay value.
                                sqlInfo.Day = sqlInfo.Day + 1;
                                Logger.LogInfo(sqlInfo.IdWorld + ": New Day ... "     + sqlInfo.Day);
                                Logger.LogInfo(sqlInfo.IdWorld + ": New Hour ... "    + sqlInfo.Hour);
                            }

                            // New Day update position
                            UpdatePosition();
                            // Records that a day rollover has happened. Nothing in this method
                            // resets it, so it stays true for the rest of this run.
                            updateGran = true;
                        }
                        else
                        {
                            sqlInfo.Hour = sqlInfo.Hour + 1;
                            Logger.LogInfo(sqlInfo.IdWorld + ": New Hour ... "    + sqlInfo.Hour);
                            // PrivateMemorySize64 is in bytes, so dividing by 1024 logs kilobytes.
                            long mem = Process.GetCurrentProcess().PrivateMemorySize64;
                            Logger.LogDebug("Memory used " + (mem/1024)+"Ko");
                        }
                        
                        // The new clock is saved before the hourly task runs. A failed save ends
                        // the run.
                        if (!SqlQuery.Update<SqlTableInfoCurrent>(sqlInfo, SqlConnectionParameters).Status)
                        {
                            Logger.LogError(sqlInfo.IdWorld + ": Error update InfoCurrent ");
                            return false;
                        }

                        // Runs the free-agent solver once per advanced hour. A failure ends the
                        // run.
                        if (!this.EveryHourTask(sqlInfo))
                        {
                            return false;
                        }

                        if (pipeServer.IsConnected)
                        {
                            // After a day rollover, reaching hour 3 outside creation does one more
                            // read from the client and replies "NewDay". It then disconnects and
                            // aborts the thread. For example, a rollover to hour 1 leads to this
                            // exit two game hours later.
                            if (updateGran)
                            if (sqlInfo.Hour == 3)
                            {
                                if (!this.creatingWorld)
                                {
                                    pipeStream = new StreamString(pipeServer);
                                    pipeStream.ReadString();
                                    pipeStream.WriteString("NewDay");
                                    pipeServer.Disconnect();
                                    Thread.CurrentThread.Abort();
                                }
                            }
                        }
                    }
                    else
                    {
                        // log every <period>
                        int period = 60;
                        // While waiting for the next hour, logs the season, day, hour and seconds
                        // left, at most once every 60 seconds.
                        if (DateTime.Now > this.lastLogWaiting)
                        {
                            Logger.LogInfo(
                                sqlInfo.IdWorld 
                                + " Season:"+sqlInfo.Season
                                + " Day:"+sqlInfo.Day
                                +" Hour:"+sqlInfo.Hour
                               +" Wait:" + (int)(update - now).TotalSeconds + "s");
                            
                            this.lastLogWaiting = DateTime.Now.AddSeconds(period);
                        }
                    }
                }

                // Reached only by passes that did not restart through a continue.
                Thread.Sleep(200);
            }
        }

        /// <summary>
        /// Builds a new ScheduleFreeAgent solver on each call and passes it the current
        /// InfoCurrent. A failure is logged and returned as false, which ends RunScheduler.
        /// </summary>
        private bool EveryHourTask(SqlInfoCurrent sqlInfoCurrent)
        {
            Logger.LogInfo(sqlInfoCurrent.IdWorld + ": Check Free Agent Contract");
            var solver = new ScheduleFreeAgent();
            if (!solver.HandleTask(sqlInfoCurrent))
            {
                Logger.LogError(sqlInfoCurrent.IdWorld + ": ERROR : Free Agent Solver Failed");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Sends the task to a new handler instance chosen by TypeTask. A PLAY_MATCH task waits
        /// until Date plus DelayMatch seconds has passed. For example, Date 20:00:00 with a
        /// DelayMatch of 120 returns early until 20:02:00. The task then runs only if a pipe
        /// command set playMatch. A task type with no case keeps sucess true and is logged as done.
        /// The result is only logged, never returned.
        /// </summary>
        private void HandleTask(SqlSchedulerTask sqlSchedulerTask, SqlInfoCurrent sqlInfo)
        {
            if (sqlSchedulerTask.TypeTask != TypeTask.PLAY_MATCH)
            {
                Logger.LogInfo(sqlSchedulerTask.IdWorld + ": Begin Task " + sqlSchedulerTask.TypeLeague
                    + " " + sqlSchedulerTask.TypeTask);
            }
            else if (sqlInfo.Date.Value.AddSeconds(sqlInfo.DelayMatch.Value) > DateTime.Now)
            {
                return;
            }

            bool sucess = true;
            switch(sqlSchedulerTask.TypeTask)
            {
                case TypeTask.GENERATE_CALENDAR:
                    ScheduleCalendar scheduleCalendar = new ScheduleCalendar();
                    sucess = scheduleCalendar.HandleTask(sqlSchedulerTask);
                break;
                case TypeTask.PLAY_MATCH:
                    if (this.playMatch)
                        sucess = _scheduleMatch.HandleTask(sqlSchedulerTask, this.autoMatch, this.idTeamToPlay);
                    // autoMatch is set back to true after each PLAY_MATCH task. So a PlayTeam
                    // choice reaches only the first match task handled afterwards; later tasks get
                    // autoMatch true with the same team id.
                    if (!this.autoMatch)
                        this.autoMatch = true;
                    break;
                case TypeTask.DRAFT:
                    var scheduleDraft = new ScheduleDraft();
                    sucess = scheduleDraft.HandleTask(sqlSchedulerTask);
                break;
                case TypeTask.TRAINING:
                    ScheduleTraining scheduleTraining = new ScheduleTraining();
                    sucess = scheduleTraining.HandleTask(sqlSchedulerTask);
                break;
                case TypeTask.SHADOW_MANAGEMENT:
                    ScheduleShadowManager scheduleShadowManager = new ScheduleShadowManager();
                    sucess = scheduleShadowManager.HandleTask(sqlSchedulerTask);
                break;
                case TypeTask.GENERATE_TEAM:
                    var scheduleGenerateTeam = new ScheduleGenerateTeam();
                    sucess = scheduleGenerateTeam.HandleTask(sqlSchedulerTask);
                break;
                case TypeTask.GENERATE_PLAYER:
                    var scheduleGeneratePlayer = new ScheduleGeneratePlayer();
                    sucess = scheduleGeneratePlayer.HandleTask(sqlSchedulerTask);
                break;
                case TypeTask.END_DAY:
                    var scheduleDay = new ScheduleDay();
                    sucess = scheduleDay.HandleTask(sqlSchedulerTask);
                break;
                case TypeTask.END_SEASON:
                    var scheduleSeason = new ScheduleSeason();
                    sucess = scheduleSeason.HandleTask(sqlSchedulerTask);
                break;
                case TypeTask.ADD_FIRST_TASK:
                    var scheduleFirsttask = new ScheduleFirstTask();
                    sucess = scheduleFirsttask.HandleTask(sqlSchedulerTask);
                break;
                case TypeTask.DISPLAY_MATCH:
                    var scheduleDisplayMatchTask = new ScheduleDisplayMatch();
                    sucess = scheduleDisplayMatchTask.HandleTask(sqlSchedulerTask);
                break;
            }

            // Match tasks get no begin or end log from here, which keeps the log quiet when many
            // matches are handled.
            if (sqlSchedulerTask.TypeTask != TypeTask.PLAY_MATCH)
            {
                if (sucess)
                {
                    Logger.LogInfo(sqlSchedulerTask.IdWorld + " :  ...Task Done ");
                }
                else
                {
                    Logger.LogInfo(sqlSchedulerTask.IdWorld + " :  ...Task Failed ");
                }
            }
        }

        // Test the schedulers
        private static int RunTests()
        {
            // Reads every match stat row and the InfoCurrent rows over one connection. It then
            // counts matches by status up to the current day and logs the counts. It always
            // returns 0, so the exit code does not reflect the counts. DataList[0] throws if
            // InfoCurrent has no row.
            var sqlHandler = new SqlHandler(SqlConnectionParameters);
            var tableStatMatch = new SqlTableStatMatch(sqlHandler);
            var tableInfoCurrent = new SqlTableInfoCurrent(sqlHandler);
            sqlHandler.OpenConnection();
            var matchs = tableStatMatch.Select(new SqlFilter()) as SqlDictionaryStatMatch;
            var infos = tableInfoCurrent.Select(new SqlFilter()) as SqlDictionaryInfoCurrent;
            sqlHandler.CloseConnection();
            var day = infos.DataList[0].Day.Value;

            // Before SATURDAY (D6) there are no matches to count, and the check returns 0.
            if (day < TypeDay.SATURDAY)
            {
                Logger.LogInfo("No match before PRE_SEASON_1 day");
                return 0;
            }

            int nbMatch = 0;
            int nbDone = 0;
            int nbFailed = 0;
            int nbPlannedFill = 0;
            int nbPlayed = 0;
            int nbRunning = 0;
            foreach (var stat in matchs.Data.Values)
            {
                // Regular-season week 2 matches are left out before the PreSeason2 day.
                if (stat.TypeMatch == TypeMatch.REGULAR_SEASON
                    && stat.Week == 2
                    && day < TypeDay.PreSeason2)
                {
                    continue;
                }

                // Counts only weeks up to the number of TypeDay steps past PreSeason2. For
                // example, on the day two values after PreSeason2, weeks above 2 are skipped.
                if (stat.Week > day - TypeDay.PreSeason2)
                {
                    continue;
                }

                // Every counted match adds to nbMatch, including any status the switch below does
                // not list.
                nbMatch++;

                switch (stat.TypeStatus)
                {
                    case TypeStatus.DONE:
                        nbDone++;
                        break;
                    case TypeStatus.FAILED:
                        nbFailed++;
                        break;
                    case TypeStatus.PLANNED:
                        nbPlannedFill++;
                        break;
                    case TypeStatus.PLAYED:
                        nbPlayed++;
                        break;
                    case TypeStatus.RUNNING:
                        nbRunning++;
                        break;
                }
            }
            
            Logger.LogInfo("Matchs : " + nbMatch);
            Logger.LogInfo("         PLANNED:" + nbPlannedFill);
            Logger.LogInfo("         DONE:" + nbDone);
            Logger.LogInfo("         FAILED:" + nbFailed);
            Logger.LogInfo("         PLAYED:" + nbPlayed);
            Logger.LogInfo("         RUNNING:" + nbRunning);

            return 0;
        }

        /// <summary>
        /// Creates a CompositeLogger the first time it is read, and every log call in this class
        /// goes through it. CreateLogReceiver hands this same instance to the log receiver factory.
        /// </summary>
        public static Logger Logger
        {
            get 
            {
                if (logger == null)
                {
                    CompositeLogger res = new CompositeLogger();
                    logger = res;
                }

                return logger;
            }
        }

        /// <summary>
        /// Logs the exception message first and the extra text second, joined by " || ".
        /// </summary>
        public static void ExceptionOccured(string additionalMessage, Exception e)
        {
            Logger.LogError((e.Message+" || "+additionalMessage));
        }

        /// <summary>
        /// Registers a ForwardLogger receiver on port 10649 with the shared logger. If the factory
        /// throws, for instance because it cannot listen on the port, only a warning is logged and
        /// the scheduler carries on.
        /// </summary>
        private static void CreateLogReceiver()
        {
            // Instantiate a custom log receiver in order to test custom log receivers.
            try
            {
                new LogReceiverLoggerFactory(typeof(ForwardLogger), 10649, Logger);
            }
            catch (Exception e)
            {
                Logger.LogWarning("Cannot Start Listening on port 10649", e.Message);
            }
        }
    }
}
