/*
 * Plays and aggregates the matches of one league week, one step per call from a polling scheduler
 * task. HandleTask selects the week's matches and walks their statuses from PLANNED through
 * RUNNING, PLAYED and AGREGATING. Each call does one of these: starts a match on a worker thread,
 * starts an aggregation, sends overdue RUNNING or AGREGATING rows back a step, or, when nothing is
 * left, closes the week in one transaction and runs an external PHP script. Match and aggregation
 * workers share one slot array with per-slot deadlines, and each worker writes a status and a
 * DateEnd on its row before working. Before a match is simulated, both rosters are topped up to 30
 * available starters, first from the team's own bench and then by signing free agents.
 */
using System;
using System.Collections.Generic;
using System.IO.Pipes;
using System.Linq;
using System.Threading;
using Server.Sql;
using Server.Sql.Filter;
using Server.Sql.Join;
using Server.Sql.Object;
using Server.Sql.Table;
using Server.Sql.Tool.Stat;
using Tool;
using Tool.Money;
using System.Data;
using Tool.Player;
using System.Diagnostics;
using ToolDB.Tools;

namespace ShadowScheduler
{
    /// <summary>
    /// Between calls the instance keeps only the thread slots, their deadlines and the ids of
    /// launched matches. Every database step opens its own SqlHandler, so no connection outlives a
    /// single step or worker.
    /// </summary>
    class ScheduleMatch
    {
        /// <summary>
        /// Five minutes is used twice. It is the lifetime after which a live thread in a worker
        /// slot may be aborted and its slot reused. It is also the DateEnd written on a RUNNING or
        /// AGREGATING row, after which HandleTask re-plans or re-aggregates that row.
        /// </summary>
        private const int _MAX_MINUTES = 5;
        /**
         * Threads
         * */
        private Thread[]    _threadArray;
        /// <summary>
        /// Single thread for an interactive match. While it is alive, canLaunchMatch reports false,
        /// so HandleTask only sleeps and starts neither matches nor aggregations.
        /// </summary>
        private Thread      _threadMatchInteractif;
        /// <summary>
        /// Deadline for each slot, parallel to _threadArray. TryLaunchMatch and TryAgregateMatch
        /// abort a thread that is still alive after its slot's deadline and clear the slot before
        /// reusing it.
        /// </summary>
        DateTime[] _dateEndThread;

        /// <summary>
        /// Slots 0 to _maxThreadMatch - 1 take matches, and slots 0 to _maxThreadAggreg - 1 take
        /// aggregations. The lower slots are therefore shared by both kinds of worker.
        /// </summary>
        private int _maxThreadMatch;
        private int _maxThreadAggreg;
        /// <summary>
        /// When true, a match whose simulation throws goes back to PLANNED with a new seed. When
        /// false, it is set FAILED with the home team as winner. The constructor overwrites this
        /// initializer.
        /// </summary>
        private bool _replannedFailed = true;

        /// <summary>
        /// Ids of matches started by TryLaunchMatch in this process, used to refuse a second launch
        /// of the same id. PlayMatch removes an id only when it catches an exception, and it does
        /// so on the worker thread. A match that ended normally therefore keeps its id for the life
        /// of the instance.
        /// </summary>
        List<ulong> matchLaunched = new List<ulong>();

        /// <summary>
        /// True only when the interactive thread is not alive and at least one of the first
        /// _maxThreadMatch slots is empty or dead. Slots beyond _maxThreadMatch, which only
        /// aggregations use, are not checked. With _maxThreadMatch 0 the loop never runs and the
        /// result is always false.
        /// </summary>
        public bool canLaunchMatch
        {
            get
            {
                bool hasFree = false;
                if (_threadMatchInteractif != null && _threadMatchInteractif.IsAlive)
                {
                    return false;
                }
                for (int i = 0; i < _maxThreadMatch; i++)
                {
                    if (_threadArray[i] == null || !_threadArray[i].IsAlive)
                    {
                        hasFree = true;
                        break;
                    }
                }
                return hasFree;
            }
        }

        /// <summary>
        /// Both arrays are sized to the larger limit so the match loop and the aggregation loop can
        /// each index up to its own limit. For example, limits 3 and 5 give five slots; the first
        /// three take matches and all five take aggregations.
        /// </summary>
        public ScheduleMatch(int maxThreadMatch, int maxThreadAggreg, bool replannedFailed)
        {
            _maxThreadMatch = maxThreadMatch;
            _maxThreadAggreg = maxThreadAggreg;

            int max = Math.Max(_maxThreadMatch, _maxThreadAggreg);
            _threadArray = new Thread[max];
            _dateEndThread = new DateTime[max];
            _replannedFailed = replannedFailed;
        }

        /// <summary>
        /// Does one scheduling step for the week described by sqlSchedulerTask and always returns
        /// true. When autoMatch is false, idTeam names the team whose interactive match is
        /// requested; idTeam is read only in that case. A call that finds no free slot only sleeps
        /// five seconds, so a caller that loops on this method polls no faster than that in that
        /// case.
        /// </summary>
        public bool HandleTask(SqlSchedulerTask sqlSchedulerTask, bool autoMatch, ulong idTeam)
        {
                if(canLaunchMatch)
                {
                // This connection serves the selects and status updates below and is terminated at
                // the end of either branch. The worker threads open their own connections.
                SqlHandler sqlHandler = new SqlHandler(Program.SqlConnectionParameters);
                sqlHandler.OpenConnection();

                SqlTableStatMatch sqlTableStatMatch = new SqlTableStatMatch(sqlHandler);
                SqlFilterStatMatch sqlFilterStatMatch = new SqlFilterStatMatch();
                sqlFilterStatMatch.IdWorld = sqlSchedulerTask.IdWorld;
                sqlFilterStatMatch.Season = sqlSchedulerTask.Season;
                sqlFilterStatMatch.TypeLeague = sqlSchedulerTask.TypeLeague;
                switch (sqlSchedulerTask.Day)
                {
                    // Pre-season days map to weeks 1 and 2 with TypeMatch PRE_SEASON. The type
                    // filter is what separates them from regular-season weeks 1 and 2.
                    case TypeDay.SATURDAY:
                        sqlFilterStatMatch.Week = 1;
                        sqlFilterStatMatch.TypeMatch = TypeMatch.PRE_SEASON;
                        break;
                    case TypeDay.PreSeason2:
                        sqlFilterStatMatch.Week = 2;
                        sqlFilterStatMatch.TypeMatch = TypeMatch.PRE_SEASON;
                        break;
                    default:
                        // Day values past the pre-season days map to weeks by subtracting 7; for
                        // example, day value 9 gives week 2. Only weeks 1 and 2, whose numbers the
                        // pre-season shares, also restrict to regular-season matches. Every other
                        // week leaves TypeMatch unfiltered.
                        sqlFilterStatMatch.Week = (uint)sqlSchedulerTask.Day - 7;
                        if (sqlFilterStatMatch.Week == 1 || sqlFilterStatMatch.Week == 2)
                        {
                            sqlFilterStatMatch.TypeMatch = TypeMatch.REGULAR_SEASON;
                        }
                        break;
                }
                // This first select takes every status of the week. It serves only the interactive
                // check below and is replaced before the status walk starts.
                SqlDictionaryStatMatch sqlDictionaryStatMatch = sqlTableStatMatch.Select(sqlFilterStatMatch) as SqlDictionaryStatMatch;

                // An interactive request needs the team to have a PLANNED or RUNNING match this
                // week. Control still falls through to the status walk afterwards, so the same
                // call may also launch or recover other matches.
                if (!autoMatch)
                {
                    if(sqlDictionaryStatMatch.DataList.Any(match => (match.IdTeamLocal == idTeam || match.IdTeamVisitor == idTeam) &&
                        (match.TypeStatus == TypeStatus.PLANNED || match.TypeStatus == TypeStatus.RUNNING)))
                    {
                        // Find returns the first of the team's matches in the week's list.
                        // TryLaunchMatch with autoMatch false starts it on _threadMatchInteractif.
                        // PlayMatch begins by writing RUNNING to that row, and the half-second
                        // pause gives it a chance to do so before the selects below read the
                        // statuses.
                        TryLaunchMatch(sqlDictionaryStatMatch.DataList.Find(match => match.IdTeamLocal == idTeam || match.IdTeamVisitor == idTeam), sqlSchedulerTask, autoMatch);
                        Thread.Sleep(500);
                    }
                    else
                    {
                        //on envoi une erreur
                        NamedPipeClientStream pipeClient = new NamedPipeClientStream(".", "MatchInteracifPipe", PipeDirection.InOut, PipeOptions.None);
                        StreamString ss = new StreamString(pipeClient);
                        pipeClient.Connect();
                        ss.WriteString("MatchAlreadyDone");
                        Thread.Sleep(200);
                        pipeClient.Close();
                    }
                }
                
                // The checks run in status order: PLANNED, then RUNNING, then PLAYED, then
                // AGREGATING. The week is closed only when all four are empty.
                sqlFilterStatMatch.TypeStatus = TypeStatus.PLANNED;
                sqlDictionaryStatMatch = sqlTableStatMatch.Select(sqlFilterStatMatch) as SqlDictionaryStatMatch;
                // When matches are still planned, or the select failed, control goes to the else
                // branch further down, which launches at most one match on each call.
                if (sqlDictionaryStatMatch.StatusInfoValue.Status
                    && sqlDictionaryStatMatch.Data.Count == 0)
                {
                    sqlFilterStatMatch.TypeStatus = TypeStatus.RUNNING;
                    sqlDictionaryStatMatch = sqlTableStatMatch.Select(sqlFilterStatMatch) as SqlDictionaryStatMatch;
                    if (sqlDictionaryStatMatch.StatusInfoValue.Status
                        && sqlDictionaryStatMatch.Data.Count == 0)
                    {
                        sqlFilterStatMatch.TypeStatus = TypeStatus.PLAYED;
                        sqlDictionaryStatMatch = sqlTableStatMatch.Select(sqlFilterStatMatch) as SqlDictionaryStatMatch;
                        if (sqlDictionaryStatMatch.StatusInfoValue.Status
                            && sqlDictionaryStatMatch.Data.Count == 0)
                        {
                            sqlFilterStatMatch.TypeStatus = TypeStatus.AGREGATING;
                            sqlDictionaryStatMatch = sqlTableStatMatch.Select(sqlFilterStatMatch) as SqlDictionaryStatMatch;
                            if (sqlDictionaryStatMatch.StatusInfoValue.Status
                                && sqlDictionaryStatMatch.Data.Count == 0)
                            {
                                //mettre à jour le titre du championnat
                                UpdateChampionship(sqlSchedulerTask, sqlFilterStatMatch);
                                // By this point UpdateChampionship has moved the week's AGREGATED
                                // matches and the task to DONE in its own transaction, or rolled
                                // that back. Its result is not checked here, so the script runs
                                // either way.
                                Program.Logger.LogInfo("Facebook : Publish Match");
                                LaunchFacebookTasks(sqlSchedulerTask, "..\\..\\..\\HomePage\\fb\\fbWallPublishMatch.php");
                            }
                            else
                            {
                                // Matches stuck in AGREGATING past their DateEnd are sent back to
                                // PLAYED so the next pass aggregates them again.
                                DateTime curDate = DateTime.Now;
                                //Je passe les match en agregé si ils ne sont pas déjà fait
                                foreach (SqlStatMatch sqlStatMatch in sqlDictionaryStatMatch.Data.Values)
                                {
                                    //check la date pour savoir si le match est susceptible de se faire
                                    if (sqlStatMatch.DateEnd < curDate)
                                    {
                                        // As with every status change in this class, the update
                                        // gets a fresh SqlStatMatch built from only the id and the
                                        // new status.
                                        Program.Logger.LogWarning("RE-AGREGATE MATCH " + sqlStatMatch.Id);
                                        sqlStatMatch.TypeStatus = TypeStatus.PLAYED;
                                        SqlStatMatch newSqlStatMatch = new SqlStatMatch(sqlStatMatch.Id, sqlStatMatch.TypeStatus.Value);
                                        sqlTableStatMatch.Update(newSqlStatMatch);
                                    }
                                }
                            }
                        }
                        else
                        {
                            // The first PLAYED match is handed to TryAgregateMatch, one per call.
                            // If every aggregation slot is busy and none is past its deadline,
                            // nothing starts, and the match is taken up on a later call.
                            foreach (SqlStatMatch sqlStatMatch in sqlDictionaryStatMatch.Data.Values)
                            {
                                TryAgregateMatch(sqlStatMatch, sqlSchedulerTask);
                                break;
                            }
                        }
                    }
                    else
                    {
                        DateTime curDate = DateTime.Now;
                        // hasFree is true only when no worker thread is alive. In that case every
                        // RUNNING match is orphaned and is re-planned whatever its DateEnd.
                        bool hasFree = true;

                        // Scans every slot, including those beyond _maxThreadMatch, but not the
                        // interactive thread.
                        foreach (Thread actual in _threadArray)
                        {
                            if (actual != null && actual.IsAlive)
                            {
                                hasFree = false;
                                break;
                            }
                        }

                        foreach (SqlStatMatch sqlStatMatch in sqlDictionaryStatMatch.Data.Values)
                        {
                            //check la date pour savoir si le match est susceptible de se faire
                            if ((sqlStatMatch.DateEnd < curDate) || hasFree)
                            {
                                Program.Logger.LogWarning("RE-PLANNED MATCH " + sqlStatMatch.Id);
                                sqlStatMatch.TypeStatus = TypeStatus.PLANNED;
                                SqlStatMatch newSqlStatMatch = new SqlStatMatch(sqlStatMatch.Id, sqlStatMatch.TypeStatus.Value);
                                sqlTableStatMatch.Update(newSqlStatMatch);
                            }
                        }
                    }
                    sqlHandler.TerminateConnection();
                }
                else
                {
                    // Re-selects the PLANNED matches. The connection is terminated before
                    // launching, since PlayMatch and the roster code open their own SqlHandler.
                    sqlFilterStatMatch.TypeStatus = TypeStatus.PLANNED;
                    sqlDictionaryStatMatch = sqlTableStatMatch.Select(sqlFilterStatMatch) as SqlDictionaryStatMatch;
                    sqlHandler.TerminateConnection();

                    foreach (SqlStatMatch sqlStatMatch in sqlDictionaryStatMatch.Data.Values)
                    {
                        // RunMatchOnMainThread plays the match synchronously on the calling
                        // thread. That path bypasses the slots, their deadlines and matchLaunched,
                        // and passes autoMatch through as given.
                        if (Program.RunMatchOnMainThread)
                        {
                            PlayMatch(new object[] { sqlStatMatch, sqlSchedulerTask, autoMatch });
                        }
                        else
                        {
                            // Otherwise the first planned match goes to TryLaunchMatch as an
                            // automatic match. TryLaunchMatch skips it if this process already
                            // launched that id, and the break keeps it to one match per call.
                            TryLaunchMatch(sqlStatMatch, sqlSchedulerTask,true);
                            Thread.Sleep(500);
                        }
                        break;
                    }
                }
            }else
                {//on ne peut pas en lancer d'autres donc on attend 5 sec
                    Thread.Sleep(5000);
                }

            return true;
        }

        /// <summary>
        /// Runs a PHP script with the week's identifiers and waits for it to exit. Failures to
        /// start or run it are caught and logged, not thrown, so the week close that precedes it is
        /// not affected.
        /// </summary>
        private void LaunchFacebookTasks(SqlSchedulerTask sqlSchedulerTask, string _strScriptName)
        {
            uint seasonLeague;
            uint day;
            //Je met à jour le titre du link en fonction de l'état actuel du jour

            switch (sqlSchedulerTask.Day)
            {
                // Pre-season days become days 1 and 2 with the pre-season flag 1. Any later day
                // value minus 7 gives the day, with flag 0; for example, day value 10 gives the
                // arguments 3 and 0.
                case TypeDay.SATURDAY:
                    day = 1;
                    seasonLeague = 1;
                    break;
                case TypeDay.PreSeason2:
                    day = 2;
                    seasonLeague = 1;
                    break;
                default:
                    day = (uint)sqlSchedulerTask.Day - 7;
                    seasonLeague = 0;
                    break;
            }

            Process script = new Process();
            script.StartInfo.FileName = "c:\\PHP\\php.exe";
            // Eight space-separated arguments, in this order: script path, write server, common
            // database, world id, season, day, pre-season flag, and the league as an unsigned
            // number.
            script.StartInfo.Arguments = String.Format("{0} {1} {2} {3} {4} {5} {6} {7}",
                    _strScriptName,
                    Program.SqlConnectionParameters.WriteServer,
                    Program.SqlConnectionParameters.DatabaseCommon,
                    sqlSchedulerTask.IdWorld,
                    sqlSchedulerTask.Season,
                    day,
                    seasonLeague,
                    (uint)sqlSchedulerTask.TypeLeague);
            script.StartInfo.WorkingDirectory = ".";
            // UseShellExecute false is needed for RedirectStandardError to be allowed and for
            // CreateNoWindow to take effect.
            script.StartInfo.UseShellExecute = false;
            script.StartInfo.CreateNoWindow = true;
            script.StartInfo.ErrorDialog = false;
            script.StartInfo.RedirectStandardError = true;
            script.StartInfo.RedirectStandardOutput = false;
            try
            {
                Program.Logger.LogInfo("Facebook : Launch" + script.StartInfo.FileName + " " + script.StartInfo.Arguments);
                Program.Logger.LogInfo("Facebook : Directory" + script.StartInfo.WorkingDirectory);
                script.Start();
                // Stderr is drained as it comes, so a full pipe never blocks the script.
                script.BeginErrorReadLine();
                // WaitForExit with no argument blocks this call, and so HandleTask, until the
                // script ends.
                script.WaitForExit();
                if (script.HasExited == false)
                {
                    script.Kill();
                    Process kill = new Process();
                    kill.StartInfo.FileName = "taskkill.exe";
                    kill.StartInfo.Arguments = " /F /PID " + script.Id;
                    kill.StartInfo.UseShellExecute = false;
                    kill.StartInfo.CreateNoWindow = true;
                    kill.Start();
                    throw new Exception("CONVERTER TIMEOUT : " + script.StartInfo.FileName + " " + script.StartInfo.Arguments);
                }
            }
            catch (Exception e)
            {
                Program.Logger.LogInfo("Facebook : Failed" + e.Message);
            }
        }

        /// <summary>
        /// Walks the first _maxThreadMatch slots. In each slot it first aborts a thread that is
        /// alive past its deadline, then checks matchLaunched. An automatic match starts in the
        /// first free slot and the method returns. An interactive match ignores the slots and
        /// starts on _threadMatchInteractif in the first pass; its id is then in matchLaunched, so
        /// later passes only reclaim stale slots. With _maxThreadMatch 0, nothing is started.
        /// </summary>
        private void TryLaunchMatch(SqlStatMatch sqlStatMatch, SqlSchedulerTask task,bool autoMatch)
        {
            for (int i = 0; i < _maxThreadMatch; ++i)
            {
                //check si un thread peut se lancer à la place d'un autre
                if (DateTime.Now > _dateEndThread[i] && _threadArray[i] != null && _threadArray[i].IsAlive)
                {
                    _threadArray[i].Abort();
                    _threadArray[i] = null;
                }
                //check que le match n'a pas déjà étét lancé
                Boolean canLaunch = true;
                // The same id check runs in every pass. A duplicate id leaves every slot unused,
                // so the automatic call returns without starting anything.
                foreach (ulong id in matchLaunched)
                {
                    if (sqlStatMatch.Id == id)
                    {
                        canLaunch = false;
                    }
                }
                
                //check si c'est un match auto ou un match interactif
                if (autoMatch)
                {
                    if (_threadArray[i] == null || !_threadArray[i].IsAlive)
                    {
                        if (canLaunch)
                        {
                            // The slot deadline is set just before the start. Like the DateEnd
                            // that PlayMatch writes on the row, it lies five minutes ahead.
                            _dateEndThread[i] = DateTime.Now.AddMinutes(_MAX_MINUTES);
                            _threadArray[i] = new Thread(PlayMatch);
                            _threadArray[i].Name = "FootUsPlay" + sqlStatMatch.Id;
                            _threadArray[i].IsBackground = true;
                            matchLaunched.Add(sqlStatMatch.Id);
                            _threadArray[i].Start(new object[] { sqlStatMatch, task, autoMatch });
                            return;
                        }
                    }
                }
                else
                {
                        if (canLaunch)
                        {
                            _threadMatchInteractif = new Thread(PlayMatch);
                            _threadMatchInteractif.Name = "FootUsPlay" + sqlStatMatch.Id;
                            _threadMatchInteractif.IsBackground = true;
                            matchLaunched.Add(sqlStatMatch.Id);
                            _threadMatchInteractif.Start(new object[] { sqlStatMatch, task, autoMatch });                            
                        }
                }
            }
        }

        /// <summary>
        /// Reclaims slots the same way as TryLaunchMatch, over the first _maxThreadAggreg slots but
        /// without the id check. A match leaves the PLAYED select once AgregateMatch marks it
        /// AGREGATING. If no slot is free, nothing starts.
        /// </summary>
        private void TryAgregateMatch(SqlStatMatch sqlStatMatch, SqlSchedulerTask task)
        {
            for (int i = 0; i < _maxThreadAggreg; ++i)
            {
                if (DateTime.Now > _dateEndThread[i] && _threadArray[i] != null && _threadArray[i].IsAlive)
                {
                    _threadArray[i].Abort();
                    _threadArray[i] = null;
                }
                if (_threadArray[i] == null || !_threadArray[i].IsAlive)
                {
                    _dateEndThread[i] = DateTime.Now.AddMinutes(_MAX_MINUTES);
                    _threadArray[i] = new Thread(AgregateMatch);
                    _threadArray[i].IsBackground = true;
                    _threadArray[i].Name = "FootUsAgregate" + sqlStatMatch.Id;
                    _threadArray[i].Start(new object[] { sqlStatMatch, task });
                    return;
                }
            }
        }

        /// <summary>
        /// Tops the team's available starters up to 30 inside the caller's transaction. Available
        /// means titular, signed, not refusing to play, not suspended, and not injured with time
        /// off. The shortfall is filled first by promoting the team's own non-titular players, then
        /// by signing free agents of the team's league. Returns false only when a contract save or
        /// player update fails, and throws when a chosen position has no free agent.
        /// </summary>
        private bool CompleteRoster(uint season, uint idTeam, SqlHandler sqlHandler)
        {


            // The team row supplies the league and world used in the free-agent phase.
            SqlTeam curTeam = SqlQuery.SelectUnique<SqlTeam, SqlTableTeam>(new SqlFilterTeam { Id = idTeam }, sqlHandler);

            SqlTablePlayerJoin sqlTablePlayerJoin = new SqlTablePlayerJoin();
            sqlTablePlayerJoin.AddJoin<SqlJoinPlayerGroup>(new SqlJoinPlayerGroup());
            sqlTablePlayerJoin.AddJoin<SqlJoinPlayerInjury>(new SqlJoinPlayerInjury());
            sqlTablePlayerJoin.AddJoin<SqlJoinPlayerSuspension>(new SqlJoinPlayerSuspension());


            SqlFilterPlayerJoin sqlFilterInjuryJoin = new SqlFilterPlayerJoin
            {
                Titular = 1,
                Signed = true,
                IdTeam = idTeam
            };

            SqlDictionaryPlayerJoin sqlDictionaryPlayerJoin =
                SqlQuery.Select<SqlDictionaryPlayerJoin>(sqlTablePlayerJoin, sqlFilterInjuryJoin, sqlHandler);

            //filtre les joueur blesses/susp/avec contrat expiré.
            var listTitular = sqlDictionaryPlayerJoin.DataList.Where(obj => !obj.RefuseToPlay.Value &&
                                                                (obj.GetJoin<SqlPlayerSuspension>() == null) &&
                                                                (obj.GetJoin<SqlPlayerInjury>() == null || !obj.GetJoin<SqlPlayerInjury>().TimeOff.Value)).ToList();

            // Example: 26 available starters leave missing at 4, so up to four players are added.
            // With 30 or more, the method returns at once.
            int missing = 30 - listTitular.Count;
            if (missing <= 0)
            {
                return true;
            }

            // Starter lists per position, extended as players are added, decide which position is
            // filled next.
            PlayersAverage titularPlayerAverage = new PlayersAverage(listTitular);

            // The same filter is reused for the team's bench: Titular becomes 0 and the three
            // flags false, while Signed and IdTeam keep their values.
            sqlFilterInjuryJoin.SuspensionNotNull = false;
            sqlFilterInjuryJoin.InjuryNotNull = false;
            sqlFilterInjuryJoin.RefuseToPlay = false;
            sqlFilterInjuryJoin.Titular = 0;
            SqlDictionaryPlayerJoin sqlDictionaryPlayerJoinAll = SqlQuery.Select<SqlDictionaryPlayerJoin>(sqlTablePlayerJoin, sqlFilterInjuryJoin, sqlHandler);


            PlayersAverage titularAllPlayerAverage = new PlayersAverage(sqlDictionaryPlayerJoinAll.DataList);
            Player_Type filter;
            float filterValue;
            // Each pass picks the position with the largest ratio among those that still have a
            // bench player. It promotes that position's first player and moves him from the bench
            // pool to the starters, so the next pass sees the new counts.
            for (; missing > 0; missing--)
            {

                //find manque
                filter = 0;
                // A position whose ratio is not above -50 is never picked.
                filterValue = -50;
                for (Player_Type i = Player_Type.QB; i <= Player_Type.DE; i++)
                {
                    // NT has no places (TypeQuantities 0): the division below would throw.
                    if (i == Player_Type.NT)
                    {
                        continue;
                    }
                    float quantPLayerPosRatio = (1 - titularPlayerAverage.GetPlayers(i).Count / ToolPlayer.TypeQuantities[(int)i]);
                    if (quantPLayerPosRatio > filterValue && titularAllPlayerAverage.GetPlayers(i).Count > 0)
                    {
                        filterValue = quantPLayerPosRatio;
                        filter = i;
                    }
                }

                // A filter still equal to 0 ends the promotion loop and leaves the remaining
                // shortfall to free agents.
                if (filter == 0)
                {
                    break;
                }

                PlayerAverage playerForTitularity = titularAllPlayerAverage.GetPlayers(filter).First();

                // Change le statut de renforce du joeur
                playerForTitularity.sqlPlayer.Titular = 1;
                // A failed player update is retried until it reports success, and only then do the
                // in-memory pools change.
                if (!SqlQuery.Update<SqlTablePlayer>(playerForTitularity.sqlPlayer, sqlHandler).Status)
                {
                    do
                    {
                    } while (!SqlQuery.Update<SqlTablePlayer>(playerForTitularity.sqlPlayer, sqlHandler).Status);

                }
                titularPlayerAverage.AddPlayerAverage(playerForTitularity);
                titularAllPlayerAverage.RemovePlayer(playerForTitularity.sqlPlayer);
            }

            if (missing <= 0)
            {
                return true;
            }

            // For free agents, the filter drops Signed and the team and adds the team's league.
            // Titular 0 and the other flags stay from the bench query.
            sqlFilterInjuryJoin.Signed = false;
            sqlFilterInjuryJoin.IdTeam = 0;
            sqlFilterInjuryJoin.League = curTeam.League;

            SqlDictionaryPlayerJoin sqlDictionaryPlayerJoinFAAll = SqlQuery.Select<SqlDictionaryPlayerJoin>(sqlTablePlayerJoin, sqlFilterInjuryJoin, sqlHandler);
            // Players holding a contract with IsOffer true are removed from the free pool. This
            // contract filter has no world or league restriction.
            SqlDictionaryContract sqlContractFAAll = SqlQuery.Select<SqlTableContract, SqlDictionaryContract>(new SqlFilterContract { IsOffer = true }, sqlHandler);
            PlayersAverage freePlayersAverage = new PlayersAverage(sqlDictionaryPlayerJoinFAAll.DataList);
            foreach (SqlContract cont in sqlContractFAAll.Data.Values)
            {
                freePlayersAverage.RemovePlayer(cont.IdPlayer.Value);
            }

            // missing-- tests before it decrements, so a shortfall of 3 gives exactly three
            // passes.
            while (missing-- > 0)
            {
                //find manque
                filter = 0;
                filterValue = -50;
                for (Player_Type i = Player_Type.QB; i <= Player_Type.DE; i++)
                {
                    if (i == Player_Type.NT)
                    {
                        continue;
                    }
                    float quantPLayerPosRatio = (1 - titularPlayerAverage.GetPlayers(i).Count / ToolPlayer.TypeQuantities[(int)i]);
                    if (quantPLayerPosRatio > filterValue && freePlayersAverage.GetPlayers(i).Count > 0)
                    {
                        filterValue = quantPLayerPosRatio;
                        filter = i;
                    }
                }

                // The chosen position's list must not be empty; otherwise the method throws, and
                // CompleteRoster(SqlStatMatch) rolls back both teams.
                if (freePlayersAverage.GetPlayers(filter).Count == 0)
                {
                    throw new Exception("No free agent without contract found");
                }

                PlayerAverage freeAgent = freePlayersAverage.GetPlayers(filter).Last();

                // The contract demand is built for this player and team and then turned into a
                // signed contract: no guarantee, not an offer, and the limit date set to now.
                SqlContract sqlContract = Contract.Instance.GetContractDemand<SqlPlayer>(null, freeAgent.sqlPlayer, season, idTeam, null, sqlHandler);
                SqlInfoCurrent sqlInfoCurrent = SqlQuery.SelectUnique<SqlInfoCurrent, SqlTableInfoCurrent>(new SqlFilterInfoCurrent { IdWorld = curTeam.IdWorld }, sqlHandler);

                sqlContract.IdWorld = curTeam.IdWorld;
                sqlContract.IdTeam = (uint)curTeam.Id;
                sqlContract.IdPlayer = freeAgent.sqlPlayer.Id;
                sqlContract.Guarantee = 0;
                sqlContract.IsOffer = false;
                sqlContract.DateLimit = DateTime.Now;

                // On effectue la signature du contrat
                if (!Contract.Instance.SaveContract(freeAgent.sqlPlayer, sqlContract, sqlInfoCurrent, sqlHandler).Status)
                {
                    // A failed save, like a failed player update below, returns false without
                    // throwing. The caller then rolls back everything done for both teams.
                    return false;
                }

                // The player row moves to the team as a signed starter. He is added to the starter
                // lists and removed from the free pool, so later passes count him.
                freeAgent.sqlPlayer.IdTeam = idTeam;
                freeAgent.sqlPlayer.Signed = true;
                freeAgent.sqlPlayer.Titular = 1;

                if (!SqlQuery.Update<SqlTablePlayer>(freeAgent.sqlPlayer, sqlHandler).Status)
                {
                    return false;
                }
                titularPlayerAverage.AddPlayerAverage(freeAgent);
                freePlayersAverage.RemovePlayer(freeAgent.sqlPlayer);
            }

            return true;
        }

        /// <summary>
        /// Completes both rosters in one transaction. The visitor is handled only if the local team
        /// succeeded, and any false result rolls back the changes of both.
        /// </summary>
        private bool CompleteRoster(SqlStatMatch sqlStatMatch)
        {
            SqlHandler sqlHandler = new SqlHandler(Program.SqlConnectionParameters);
            bool ret = true;
            sqlHandler.OpenConnection();
            sqlHandler.StartTransaction();

            try
            {
                ret = CompleteRoster((uint)sqlStatMatch.Season, (uint)sqlStatMatch.IdTeamLocal, sqlHandler);

                if (ret)
                {
                    ret = CompleteRoster((uint)sqlStatMatch.Season, (uint)sqlStatMatch.IdTeamVisitor, sqlHandler);
                }
            }
            catch (Exception)
            {
                // A throw (no free agent found) rolls back too, then goes on to the caller.
                ret = false;
                throw;
            }
            finally
            {
                if (!ret)
                {
                    sqlHandler.RollbackTransaction();
                }
                else
                {
                    sqlHandler.CommitTransaction();
                }
                sqlHandler.TerminateConnection();
            }
            return ret;
        }

        /// <summary>
        /// Thread entry for one match; param is object[] { SqlStatMatch, SqlSchedulerTask, bool
        /// autoMatch }. The row is marked RUNNING first. If that update fails, nothing else happens
        /// beyond loading the teams and settings.
        /// </summary>
        private void PlayMatch(Object param)
        {
            object[] args = param as object[];
            SqlStatMatch sqlStatMatch = (SqlStatMatch)args[0];
            SqlSchedulerTask sqlSchedulerTask = (SqlSchedulerTask)args[1];
            bool autoMatch = (bool)args[2];

            SqlHandler sqlHandler = new SqlHandler(Program.SqlConnectionParameters);
            SqlTableStatMatch sqlTableStatMatch = new SqlTableStatMatch(sqlHandler);
            SqlTableTeam sqlTableTeam = new SqlTableTeam(sqlHandler);
            // The row is marked RUNNING with a deadline of now plus 5 minutes before simulation
            // starts. A crash then leaves a row that the stale-date check can re-plan.
            sqlStatMatch.TypeStatus = TypeStatus.RUNNING;
            sqlStatMatch.DateEnd = DateTime.Now.AddMinutes(_MAX_MINUTES);

            sqlHandler.OpenConnection();

            SqlStatMatch sqlStatMatchCustom = new SqlStatMatch(sqlStatMatch.Id, (TypeStatus)sqlStatMatch.TypeStatus);
            sqlStatMatchCustom.DateEnd = sqlStatMatch.DateEnd;
            bool ret = sqlTableStatMatch.Update(sqlStatMatchCustom);

            SqlDictionaryTeam sqlDictionaryTeamLocal = sqlTableTeam.Select(new SqlFilter(sqlStatMatch.IdTeamLocal)) as SqlDictionaryTeam;
            SqlDictionaryTeam sqlDictionaryTeamVisitor = sqlTableTeam.Select(new SqlFilter(sqlStatMatch.IdTeamVisitor)) as SqlDictionaryTeam;
            
            // Two InfoData settings, read by name: OnlyPro and OnlyOneTeam. Either one is disabled
            // when it is missing (null) or 0.
            SqlInfoData sqlInfoDataOnlyPro = SqlQuery.SelectUnique<SqlInfoData, SqlTableInfoData>(new SqlFilterInfoData { Name = "OnlyPro" }, sqlHandler);
            SqlInfoData sqlInfoDataOnlyOneTeam = SqlQuery.SelectUnique<SqlInfoData, SqlTableInfoData>(new SqlFilterInfoData { Name = "OnlyOneTeam" }, sqlHandler);

            // CloseConnection here and OpenConnection later reuse this handler across the
            // simulation. TerminateConnection at the end releases it.
            sqlHandler.CloseConnection();

            //si j'ai mis à jour le status alors je le lance
            if (ret)
            {
                // Each team select is by id, so the first row is that team.
                SqlTeam sqlTeamLocal = sqlDictionaryTeamLocal.DataList.ElementAt(0);
                SqlTeam sqlTeamVisitor = sqlDictionaryTeamVisitor.DataList.ElementAt(0);

                Program.Logger.LogInfo("PLAY MATCH " + sqlStatMatch.Id + " " + sqlTeamLocal.Name + "/" + sqlTeamVisitor.Name);
               
                
                try
                {
                    #region Play
                    DateTime DateStart = DateTime.Now;
                    // CompleteRoster commits or rolls back on its own connection. A false result
                    // is only logged and the match is still played. An exception goes to the catch
                    // below, where the match is re-planned or failed.
                    if (!CompleteRoster(sqlStatMatch))
                    {
                        Program.Logger.LogError("Unable to Complete the Roster ");
                    }

                    // swap true means the match is not simulated. Example: OnlyPro set with a
                    // non-PRO league gives swap true. If OnlyOneTeam is 42 and team 42 plays, swap
                    // becomes false and the match is simulated anyway. Any match without team 42
                    // is then skipped, even in PRO.
                    bool swap = false;
                    if (sqlInfoDataOnlyPro != null && sqlInfoDataOnlyPro.Value != 0
                        && sqlStatMatch.TypeLeague != TypeLeague.PRO)
                    {
                        swap = true;
                    }

                    if (sqlInfoDataOnlyOneTeam != null && sqlInfoDataOnlyOneTeam.Value != 0)
                    {
                        if (sqlStatMatch.IdTeamLocal == sqlInfoDataOnlyOneTeam.Value || sqlStatMatch.IdTeamVisitor == sqlInfoDataOnlyOneTeam.Value)
                        {
                            swap = false;
                        }
                        else
                        {
                            swap = true;
                        }
                    }

                    if (!swap)
                    {
                        SimulationServer.Simulation.Match match = new SimulationServer.Simulation.Match(sqlStatMatch, false, null);
                        Program.Logger.LogInfo("MATCH START " + sqlStatMatch.Id);
                        // The seed is read as uint and reinterpreted as int, so a seed of
                        // 3000000000 reaches Start as -1294967296.
                        match.Start((int)(uint)sqlStatMatch.Seed, autoMatch, sqlStatMatch.Id);

                        DateTime DateEnd = DateTime.Now;
                        // Wall-clock seconds, truncated, from before CompleteRoster to the end of
                        // the simulation.
                        sqlStatMatch.TimeMatch = (uint)(DateEnd - DateStart).TotalSeconds;

                        Program.Logger.LogInfo("MATCH DONE " + sqlStatMatch.Id + " DURATION = " + sqlStatMatch.TimeMatch);

                    }
                    else
                    {
                        Program.Logger.LogInfo("MATCH SKIPPED " + sqlStatMatch.Id);

                        // A skipped match is recorded as a home win and goes straight to
                        // PLAYED.
                        sqlStatMatchCustom.IdTeamWin = sqlStatMatch.IdTeamLocal;
                        sqlStatMatchCustom.TypeStatus = TypeStatus.PLAYED;

                        sqlHandler.OpenConnection();
                        sqlTableStatMatch.Update(sqlStatMatchCustom);
                        sqlHandler.CloseConnection();
                    }


                    //je met à jour le match
                    sqlStatMatchCustom = new SqlStatMatch(sqlStatMatch.Id);

                    // The final write uses a fresh object carrying only the id and TimeMatch, with
                    // TimeMatch capped at 65000 seconds; no status is set on it.
                    sqlStatMatchCustom.TimeMatch = Math.Min((uint)sqlStatMatch.TimeMatch, 65000);
                }
                catch (Exception e)
                {
                    ret = false;
                    // Dropping the id lets TryLaunchMatch start this match again once it is
                    // PLANNED.
                    matchLaunched.Remove(sqlStatMatch.Id);
                    //Je met le status du match en erreur
                    Program.Logger.LogError("MATCH FAILED " + sqlStatMatch.Id);
                    Program.Logger.LogError("MATCH EXCEPTION :" + e.ToString());
                    Program.Logger.LogError("MATCH STACK :" + e.StackTrace);
                    Program.Logger.LogError("MATCH MESSAGE :" + e.Message);
                    if (_replannedFailed)
                    {
                        // Re-planning puts the match back into the PLANNED select of HandleTask.
                        // Example: seed 1234 becomes 2234.
                        sqlStatMatch.TypeStatus = TypeStatus.PLANNED;
                        sqlStatMatch.Seed += 1000; //On change la seed pour que ca reparte sur un setup différent
                        Program.Logger.LogWarning("RE-PLANNED MATCH " + sqlStatMatch.Id + " WITH NEW SEED " + sqlStatMatch.Seed);

                    }
                    else
                    {
                        // Without re-planning, the match is set FAILED with the home team as
                        // winner. FAILED appears in none of the four status selects of HandleTask.
                        sqlStatMatch.TypeStatus = TypeStatus.FAILED;
                        sqlStatMatch.IdTeamWin = sqlStatMatch.IdTeamLocal;
                        Program.Logger.LogWarning("SET MATCH FAILED " + sqlStatMatch.Id + " DEFAULT WINNER IS " + sqlStatMatch.IdTeamWin);

                    }

                    sqlStatMatchCustom = new SqlStatMatch(sqlStatMatch.Id, (TypeStatus)sqlStatMatch.TypeStatus);

                    sqlStatMatchCustom.Seed = sqlStatMatch.Seed;
                    sqlStatMatchCustom.IdTeamWin = sqlStatMatch.IdTeamWin;
                }
                finally
                {
                    // Runs after success, skip or failure. It writes whichever sqlStatMatchCustom
                    // the path built, then builds the match summary from sqlStatMatch, whatever
                    // the outcome.
                    sqlHandler.OpenConnection();
                    sqlTableStatMatch.Update(sqlStatMatchCustom);

                    //Je finish en creant les resumé des joueurs
                    Program.Logger.LogInfo("Agregate Match summary ");
                    StatAgregator sqlStatAgregator = new StatAgregator(sqlHandler);

                    sqlStatAgregator.AggregateMatchSummary(sqlStatMatch, sqlTeamLocal, sqlTeamVisitor);
                    #endregion
                    sqlHandler.CloseConnection();
                }
            }

            sqlHandler.TerminateConnection();
        }

        /// <summary>
        /// Thread entry for one aggregation; param is object[] { SqlStatMatch, SqlSchedulerTask }.
        /// The task is read but not used further.
        /// </summary>
        private void AgregateMatch(Object param)
        {
            object[] args = param as object[];
            SqlStatMatch sqlStatMatch = (SqlStatMatch)args[0];
            SqlSchedulerTask sqlSchedulerTask = (SqlSchedulerTask)args[1];

            SqlHandler sqlHandler = new SqlHandler(Program.SqlConnectionParameters);
            sqlHandler.OpenConnection();
            sqlStatMatch.TypeStatus = TypeStatus.AGREGATING;
            sqlStatMatch.DateEnd = DateTime.Now.AddMinutes(_MAX_MINUTES);

            //Je met à jour le match
            SqlStatMatch sqlStatMatchCustom = new SqlStatMatch(sqlStatMatch.Id, (TypeStatus)sqlStatMatch.TypeStatus);
            sqlStatMatchCustom.DateEnd = sqlStatMatch.DateEnd;
            // The AGREGATING mark and its deadline are written outside the transaction, so they
            // persist even when the aggregation below is rolled back.
            bool ret = SqlQuery.Update<SqlTableStatMatch>(sqlStatMatchCustom, sqlHandler).Status;

            // The teams are loaded before the status check and are used only for logging and the
            // stat aggregation.
            SqlTeam sqlTeamLocal = SqlQuery.SelectUnique<SqlTeam, SqlTableTeam>(new SqlFilter(sqlStatMatch.IdTeamLocal), sqlHandler);
            SqlTeam sqlTeamVisitor = SqlQuery.SelectUnique<SqlTeam, SqlTableTeam>(new SqlFilter(sqlStatMatch.IdTeamVisitor), sqlHandler);

            if (ret)
            {
                // Only the stat writes and the final AGREGATED status are transactional. A failure
                // rolls them back and resets the match to PLAYED.
                sqlHandler.StartTransaction();
                try
                {
                    Program.Logger.LogInfo("AGREGATE MATCH " + sqlStatMatch.Id + " " + sqlTeamLocal.Name + "/" + sqlTeamVisitor.Name);
                    
                    DateTime dateStart = DateTime.Now;

                    // AggregateStat returns true or throws, so the catch below is the failure
                    // path.
                    ret = AggregateStat(sqlStatMatch, sqlTeamLocal, sqlTeamVisitor, sqlHandler);

                    DateTime dateEnd = DateTime.Now;
                    if (ret)
                    {
                        sqlStatMatch.TimeAggreg = (uint)(dateEnd - dateStart).TotalSeconds;
                        Program.Logger.LogInfo("AGGREGATION DONE " + sqlStatMatch.Id + " DURATION = " + sqlStatMatch.TimeAggreg);

                        //Je met à jour le match
                        sqlStatMatch.TypeStatus = TypeStatus.AGREGATED;
                        sqlStatMatchCustom = new SqlStatMatch(sqlStatMatch.Id, (TypeStatus)sqlStatMatch.TypeStatus);
                        // TimeAggreg is capped at 255 seconds. The AGREGATED status is written in
                        // the same transaction as the stats, so both are committed together.
                        sqlStatMatchCustom.TimeAggreg = Math.Min((uint)sqlStatMatch.TimeAggreg, 255);
                        SqlQuery.Update<SqlTableStatMatch>(sqlStatMatchCustom, sqlHandler);
                    }
                }
                catch (Exception e)
                {
                    ret = false;
                    //Je met le status du match en erreur
                    Program.Logger.LogError("AGGREGATION FAILED " + sqlStatMatch.Id);
                    Program.Logger.LogError("AGGREGATION EXCEPTION :" + e.ToString());

                    Program.Logger.LogWarning("RE-PLANNED AGREGATION " + sqlStatMatch.Id);
                    sqlStatMatch.TypeStatus = TypeStatus.PLAYED;
                    sqlStatMatchCustom = new SqlStatMatch(sqlStatMatch.Id, (TypeStatus)sqlStatMatch.TypeStatus);
                    SqlQuery.Update<SqlTableStatMatch>(sqlStatMatchCustom, sqlHandler);
                }

                if (ret)
                {
                    sqlHandler.CommitTransaction();
                }
                else
                {
                    sqlHandler.RollbackTransaction();
                }
            }

            sqlHandler.TerminateConnection();
        }

        /// <summary>
        /// Runs three aggregation steps in order, on the caller's handler and transaction:
        /// per-match player stats, team stats for the match, then the players' totals. It always
        /// returns true; errors come out as exceptions.
        /// </summary>
        private bool AggregateStat(SqlStatMatch sqlStatMatch, SqlTeam teamLocal, SqlTeam teamVisitor, SqlHandler sqlHandler)
        {
            StatAgregator sqlStatAgregator = new StatAgregator(sqlHandler);
            //Je met à jour les stats
            Program.Logger.LogInfo("Compute and aggregate stats for players ");
            sqlStatAgregator.AgregatePlayerStatMatch(sqlStatMatch, teamLocal, teamVisitor);

            //Je met les stats de l'équipe Locale
            Program.Logger.LogInfo("Compute and aggregate stats for teams local and visitor");
            sqlStatAgregator.ComputeAndUpdateStatTeam(sqlStatMatch);

            //Je met à jour les stats
            Program.Logger.LogInfo("Compute and aggregate stats for local et visitors players ");
            sqlStatAgregator.AgregatePlayerStat(sqlStatMatch);

            return true;
        }

        /// <summary>
        /// Writes one PLAYOFF news row, only when the task's day is FINISH, the match is
        /// regular-season and it has a winner.
        /// </summary>
        private void ManageNews(SqlSchedulerTask sqlSchedulerTask, SqlStatMatch sqlStatMatch, SqlHandler sqlHandler)
        {
            if (sqlSchedulerTask.Day == TypeDay.FINISH)
            {
                // A drawn match (IdTeamWin 0) has no winner to name, so it gets no news.
                if (sqlStatMatch.TypeMatch == TypeMatch.REGULAR_SEASON && sqlStatMatch.IdTeamWin != 0)
                {
                    Random rand = Rand.GetNewRandom();

                    SqlNews sqlNews = new SqlNews();
                    sqlNews.TypeNews = TypeNews.PLAYOFF;
                    sqlNews.TypeLeague = sqlSchedulerTask.TypeLeague;
                    sqlNews.IdWorld = (uint)sqlSchedulerTask.IdWorld;
                    sqlNews.IdPlayer = null;
                    sqlNews.IdTeam = 0;
                    sqlNews.Week = sqlSchedulerTask.Day;
                    // Random.Next(1, 7) gives 1 to 6, since the upper bound is exclusive. Example:
                    // scores of 31 and 10 with no overtime differ by 21, so Data reads like
                    // 4/20POINTS, followed by the winner's and then the loser's city and name.
                    sqlNews.Data = rand.Next(1, 7).ToString();
                    if (sqlStatMatch.ScoreVisitorOT != 0 || sqlStatMatch.ScoreLocalOT != 0)
                    {
                        sqlNews.Data += "/OT";
                    }
                    else if (Math.Abs((long)sqlStatMatch.ScoreVisitor - (long)sqlStatMatch.ScoreLocal) >= 20)
                    {
                        sqlNews.Data += "/20POINTS";

                    }
                    else
                    {
                        sqlNews.Data += "/20POINTS_LESS";
                    }

                    SqlFilterTeam sqlFilterTeamLocal = new SqlFilterTeam();
                    sqlFilterTeamLocal.League = sqlSchedulerTask.TypeLeague;
                    sqlFilterTeamLocal.IdWorld = sqlSchedulerTask.IdWorld;
                    // All teams of the league and world, keyed by id. Both the winner's and the
                    // loser's ids must be keys, or the indexer throws.
                    SqlDictionaryTeam sqlTeam = SqlQuery.Select<SqlTableTeam, SqlDictionaryTeam>(sqlFilterTeamLocal, sqlHandler);


                    // The winner and loser names are looked up by id in the league's teams.
                    ulong id = (sqlStatMatch.IdTeamWin == sqlStatMatch.IdTeamLocal) ? (ulong)sqlStatMatch.IdTeamVisitor : (ulong)sqlStatMatch.IdTeamLocal;
                    sqlNews.Data += "/" + sqlTeam.Data[(ulong)sqlStatMatch.IdTeamWin].City + " " + sqlTeam.Data[(ulong)sqlStatMatch.IdTeamWin].Name
                        + "/" + sqlTeam.Data[id].City + " " + sqlTeam.Data[id].Name;
                    SqlQuery.Insert<SqlTableNews>(sqlNews, sqlHandler);
                }
            }
        }

        /// <summary>
        /// Closes the week in one transaction. It sets the task to PLAYED, then updates ranks and
        /// leaders for TypeMatch.Undefined and for the week's match type. It then updates standings
        /// and sets DONE for each AGREGATED match, writes championship data, and finally sets the
        /// task to DONE with its DateEnd. It commits only if every checked step succeeded, and
        /// returns true in all cases.
        /// </summary>
        private bool UpdateChampionship(SqlSchedulerTask sqlSchedulerTask, SqlFilterStatMatch sqlFilterStatMatch)
        {
            SqlHandler sqlHandler = new SqlHandler(Program.SqlConnectionParameters);

            sqlHandler.OpenConnection();

            sqlHandler.StartTransaction();
            SqlTableSchedulerTask sqlTableSchedulerTask = new SqlTableSchedulerTask(sqlHandler);
            sqlSchedulerTask.TypeStatus = TypeStatus.PLAYED;
            bool ret = sqlTableSchedulerTask.Update(sqlSchedulerTask);
            SqlTableChampionship sqlTableChampionship = new SqlTableChampionship(sqlHandler);
            SqlFilterChampionship sqlFilterChampionship = new SqlFilterChampionship();
            sqlFilterChampionship.League = sqlSchedulerTask.TypeLeague;
            sqlFilterChampionship.IdWorld = sqlSchedulerTask.IdWorld;
            sqlFilterChampionship.Season = sqlSchedulerTask.Season;
            SqlDictionaryChampionship sqlDictionaryChampionship = sqlTableChampionship.Select(sqlFilterChampionship) as SqlDictionaryChampionship;
            SqlTableStatMatch sqlTableStatMatch = new SqlTableStatMatch(sqlHandler);
            // The caller's filter still holds world, season, league, week and type. Only the
            // status changes, so this selects the week's AGREGATED matches.
            sqlFilterStatMatch.TypeStatus = TypeStatus.AGREGATED;
            SqlDictionaryStatMatch sqlDictionaryStatMatch = sqlTableStatMatch.Select(sqlFilterStatMatch) as SqlDictionaryStatMatch;

            StatAgregator sqlStatAgregator = new StatAgregator(sqlHandler);

            Program.Logger.LogInfo("Update match rank ");
            // None of the StatAgregator results is checked. Only the task updates, the standings
            // updates and the match status updates decide between commit and rollback.
            sqlStatAgregator.UpdateStatAgrPlayerMatchRank(sqlDictionaryStatMatch);

            Program.Logger.LogInfo("Update team's rank " );
            sqlStatAgregator.UpdateStatAgrTeamRank(sqlSchedulerTask.TypeLeague, TypeMatch.Undefined, sqlSchedulerTask.Season);
            // The first finished match's TypeMatch stands for the whole week. At least one
            // AGREGATED match must exist, or First() throws.
            sqlStatAgregator.UpdateStatAgrTeamRank(sqlSchedulerTask.TypeLeague,sqlDictionaryStatMatch.Data.Values.First().TypeMatch.Value, sqlSchedulerTask.Season);

            Program.Logger.LogInfo("Agregate team leaders ");
            sqlStatAgregator.AggregateLeaderTeams(sqlSchedulerTask.TypeLeague, (ushort)sqlSchedulerTask.Season, TypeMatch.Undefined);
            sqlStatAgregator.AggregateLeaderTeams(sqlSchedulerTask.TypeLeague, (ushort)sqlSchedulerTask.Season, sqlDictionaryStatMatch.Data.Values.First().TypeMatch.Value);

            Program.Logger.LogInfo("Agregate Player leaders ");
            sqlStatAgregator.AggregateLeaderPlayer(sqlSchedulerTask.TypeLeague, (ushort)sqlSchedulerTask.Season, TypeMatch.Undefined);
            sqlStatAgregator.AggregateLeaderPlayer(sqlSchedulerTask.TypeLeague, (ushort)sqlSchedulerTask.Season, sqlDictionaryStatMatch.Data.Values.First().TypeMatch.Value);

            Program.Logger.LogInfo("Update player's rank ");
            sqlStatAgregator.UpdatePlayerRanck(sqlSchedulerTask.TypeLeague, sqlSchedulerTask.Season, sqlDictionaryStatMatch.Data.Values.First().TypeMatch.Value);
            sqlStatAgregator.UpdatePlayerRanck(sqlSchedulerTask.TypeLeague, sqlSchedulerTask.Season, TypeMatch.Undefined);
           
            
            Program.Logger.LogInfo("Update team game stats");
            sqlStatAgregator.UpdateTeamGameStats(sqlSchedulerTask.TypeLeague, sqlSchedulerTask.Day, (ushort)sqlSchedulerTask.Season);

            if (ret)
            {
                foreach (SqlStatMatch sqlStatMatch in sqlDictionaryStatMatch.Data.Values)
                {

                    //Je met à jour les rangs
                    if (sqlStatMatch.TypeMatch == TypeMatch.REGULAR_SEASON)
                    {
                        // Only regular-season matches change the standings. Pre-season matches
                        // still go to DONE and get the news check.
                        if (!UpdateRank(sqlTableChampionship, sqlDictionaryChampionship, sqlStatMatch))
                        {
                            ret = false;
                            break;
                        }
                    }

                    // Each match moves to DONE after its standings update, so it
                    // is not counted twice on a rerun.
                    sqlStatMatch.TypeStatus = TypeStatus.DONE;
                    SqlStatMatch finalSqlStatMatch = new SqlStatMatch(sqlStatMatch.Id, (TypeStatus)sqlStatMatch.TypeStatus);
                    if (!sqlTableStatMatch.Update(finalSqlStatMatch))
                    {
                        ret = false;
                        break;
                    }
                    ManageNews(sqlSchedulerTask, sqlStatMatch, sqlHandler);
                }

                Program.Logger.LogInfo("Update team's champioShip Data ");
                // Runs whenever the first task update succeeded, even after a failure broke the
                // loop; in that case ret still leads to a rollback.
                sqlStatAgregator.UpdateStatAgrTeamChampionShipData(sqlDictionaryChampionship, sqlDictionaryStatMatch, sqlSchedulerTask);
            }

            if (ret)
            {
                // The task's DONE status and DateEnd are the last writes in the transaction.
                sqlSchedulerTask.TypeStatus = TypeStatus.DONE;
                sqlSchedulerTask.DateEnd = DateTime.Now;
                ret = sqlTableSchedulerTask.Update(sqlSchedulerTask);
            }

            if (ret)
            {
                sqlHandler.CommitTransaction();
            }
            else
            {
                sqlHandler.RollbackTransaction();
            }
            sqlHandler.TerminateConnection();

            return true;
        }

        /// <summary>
        /// Adds one result to the standings rows of both teams and saves each row. A winner id of 0
        /// counts as a draw for both. Example: the local team wins 24 to 17. The local row gets
        /// Victory +1, PointWin +24 and PointLost -17; the visitor row gets Defeat +1, PointWin +17
        /// and PointLost -24.
        /// </summary>
        private bool UpdateRank(SqlTableChampionship sqlTableChampionship, SqlDictionaryChampionship sqlDictionaryChampionship, SqlStatMatch sqlStatMatch)
        {
            foreach (SqlChampionship curChampionShip in sqlDictionaryChampionship.Data.Values)
            {
                if (!(curChampionShip.IdTeam == sqlStatMatch.IdTeamLocal || curChampionShip.IdTeam == sqlStatMatch.IdTeamVisitor))
                {
                    continue;
                }

                if (curChampionShip.IdTeam == sqlStatMatch.IdTeamWin)
                {
                    curChampionShip.Victory += 1;
                }
                else if (sqlStatMatch.IdTeamWin == 0)
                {
                    curChampionShip.Neutral += 1;
                }
                else
                {
                    curChampionShip.Defeat += 1;
                }

                if (curChampionShip.IdTeam == sqlStatMatch.IdTeamLocal)
                {
                    curChampionShip.PointWin += (int)sqlStatMatch.ScoreLocal;
                    curChampionShip.PointLost -= (int)sqlStatMatch.ScoreVisitor;
                }

                if (curChampionShip.IdTeam == sqlStatMatch.IdTeamVisitor)
                {
                    curChampionShip.PointWin += (int)sqlStatMatch.ScoreVisitor;
                    curChampionShip.PointLost -= (int)sqlStatMatch.ScoreLocal;
                }

                if (!sqlTableChampionship.Update(curChampionShip))
                {
                    // The first failed save returns false. Rows changed before it stay changed in
                    // memory, and the caller's rollback undoes them in the table.
                    return false;
                }
            }
            return true;
        }
    }
}
