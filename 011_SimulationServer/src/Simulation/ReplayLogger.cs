namespace SimulationServer.Simulation
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Linq;
    using System.Windows.Media.Media3D;
    using SLReplay;
    using Server.Sql;
    using Server.Sql.Object;
    using Server.Sql.Table;
    using Server.Tool;
    using SimulationServer.Enums;
    using SimulationServer.Replay;
    using SimulationServer.Simulation.Stats;
    using SimulationServer.Structs;
    using SimulationServer.Utils;

    /// <summary>
    /// Logger of the replay
    /// </summary>
    public class ReplayLogger : IVisitor
    {
        /// <summary>
        /// Match
        /// </summary>
        private Match _match;
        /// <summary>
        /// Per team index (0 and 1), the drive number of the last red-zone entry recorded; it
        /// starts at -1 so that the first drive always registers.
        /// </summary>
        private int[] _lastDrive;
        /// <summary>
        /// Per team index, the red-zone event recorded for that team's last entry; a touchdown
        /// compares its Drive with the current drive to decide whether to log a red-zone touchdown.
        /// </summary>
        private InOpponentRedZoneStatistic[] _lastRedZoneStatistic;

        /// <summary>
        /// Gets or sets matchreplay obj
        /// </summary>
        public MatchReplay MatchReplay { get; set; }


        /// <summary>
        /// Ids of players who already have a MatchPlayed event; Release clears it, so each player
        /// gets at most one such event per match.
        /// </summary>
        private List<ulong> _matchPlayedPlayerIds = new List<ulong>();

        /// <summary>
        /// Used by every partial save of the current match, so each one finds the games the
        /// earlier ones wrote.
        /// </summary>
        private StatWrapperSql _partialStatWrapper;

        /// <summary>
        /// Initializes a new instance of the ReplayLogger class
        /// </summary>
        /// <param name="match">Match</param>
        public ReplayLogger(Match match)
        {
            // The match supplies clock, teams, scores and SQL match record to every method; the
            // constructor does not read it.
            _match = match;
            this.MatchReplay = new MatchReplay();
            StatisticListOpened = new StatisticEventList();
            // Wiring this handler is what makes closing an event in the opened list move it to the
            // closed list; without it, closed events would never reach game statistics.
            StatisticListOpened.PropertyChangedHandler = this.StatisticEventOpenedElementChanged;
            StatisticListClosed = new StatisticEventList();
            // -1 matches no real drive, so each team's first red-zone entry is always recorded.
            _lastDrive = new int[2] { -1, -1 };
            _lastRedZoneStatistic = new InOpponentRedZoneStatistic[2] { null, null };

        }

        /// <summary>
        /// Like the other Current* lookups, this compares exact runtime types with GetType, so an
        /// event of a derived type is not returned; with no open reception it yields null.
        /// </summary>
        ReceptionStatistic CurrentReception
        {
            get
            {
                return StatisticListOpened.Content.FirstOrDefault(statisticEvent => statisticEvent.GetType() == typeof(ReceptionStatistic)) as ReceptionStatistic;
            }
        }

        Player CurrentReceiver
        {
            get
            {
                if (CurrentReception == null)
                    return null;
                // Resolves the receiver from the reception's team and player id; yields null when
                // no reception is open, which callers use to choose between ending a rush and
                // ending a reception.
                return _match.Teams[CurrentReception.TeamIndex].GetPlayerByID((ulong)CurrentReception.PlayerID);
            }
        }

        /// <summary>
        /// The open pass, or null; BeginInterception, BeginFumble and the pass End* methods all key
        /// off it.
        /// </summary>
        PassStatistic CurrentPass 
        {
            get
            {
                return StatisticListOpened.Content.FirstOrDefault(statisticEvent => statisticEvent.GetType() == typeof(PassStatistic)) as PassStatistic;
            }
        }
        RushStatistic CurrentRush
        {
            get
            {
                return StatisticListOpened.Content.FirstOrDefault(statisticEvent => statisticEvent.GetType() == typeof(RushStatistic)) as RushStatistic;
            }
        }

        /// <summary>
        /// Interceptions are looked up in the opened list, like the other Current* events; a
        /// deflection opened earlier in the same pass is passed over.
        /// </summary>
        InterceptionStatistic CurrentInterception
        {
            get
            {
                return StatisticListOpened.Content.FirstOrDefault(statisticEvent => statisticEvent.GetType() == typeof(InterceptionStatistic) && (statisticEvent as InterceptionStatistic).IsDeflected == false) as InterceptionStatistic;
            }
        }

        /// <summary>
        /// Searches the closed list, which keeps every event closed since the last ExitGame; the
        /// result is the first PassStatistic in that list's order, not necessarily the one from the
        /// current play.
        /// </summary>
        PassStatistic ClosedPass
        {
            get
            {
                return StatisticListClosed.Content.FirstOrDefault(statisticEvent => statisticEvent.GetType() == typeof(PassStatistic)) as PassStatistic;
            }
        }
        /// <summary>
        /// The first closed RushStatistic since the last ExitGame; AddFirstDownCompleted uses it
        /// only when no closed pass exists.
        /// </summary>
        RushStatistic ClosedRush
        {
            get
            {
                return StatisticListClosed.Content.FirstOrDefault(statisticEvent => statisticEvent.GetType() == typeof(RushStatistic)) as RushStatistic;
            }
        }
        /// <summary>
        /// EndPuntReturn charges the return yardage to this punt, and it stays found until the
        /// closed list is cleared.
        /// </summary>
        PuntStatistic ClosedPunt
        {
            get
            {
                return StatisticListClosed.Content.FirstOrDefault(statisticEvent => statisticEvent.GetType() == typeof(PuntStatistic)) as PuntStatistic;
            }
        }

        /// <summary>
        /// The player of the open rush, looked up in the rush's own team; null when no rush is
        /// open.
        /// </summary>
        Player CurrentRusher
        {
            get
            {
                if (CurrentRush == null)
                    return null;
                return _match.Teams[CurrentRush.TeamIndex].GetPlayerByID((ulong)CurrentRush.PlayerID);
            }
        }

        /// <summary>
        /// The open kickoff; EndKickOff reads it several times, so it must stay open until its
        /// Close at the end of that method.
        /// </summary>
        KickOffStatistic CurrentKickOff
        {
            get
            {
                return StatisticListOpened.Content.FirstOrDefault(statisticEvent => statisticEvent.GetType() == typeof(KickOffStatistic)) as KickOffStatistic;
            }
        }

        KickOffReturnStatistic CurrentKickOffReturn
        {
            get
            {
                return StatisticListOpened.Content.FirstOrDefault(statisticEvent => statisticEvent.GetType() == typeof(KickOffReturnStatistic)) as KickOffReturnStatistic;
            }
        }

        PuntStatistic CurrentPunt
        {
            get
            {
                return StatisticListOpened.Content.FirstOrDefault(statisticEvent => statisticEvent.GetType() == typeof(PuntStatistic)) as PuntStatistic;
            }
        }

        PuntReturnStatistic CurrentPuntReturn
        {
            get
            {
                return StatisticListOpened.Content.FirstOrDefault(statisticEvent => statisticEvent.GetType() == typeof(PuntReturnStatistic)) as PuntReturnStatistic;
            }
        }

        FieldGoalStatistic CurrentFieldGoal
        {
            get
            {
                return StatisticListOpened.Content.FirstOrDefault(statisticEvent => statisticEvent.GetType() == typeof(FieldGoalStatistic)) as FieldGoalStatistic;
            }
        }

        FumbleStatistic CurrentFumble
        {
            get
            {
                return StatisticListOpened.Content.FirstOrDefault(statisticEvent => statisticEvent.GetType() == typeof(FumbleStatistic)) as FumbleStatistic;
            }
        }

        FumbleRecoveryStatistic CurrentFumbleRecovery
        {
            get
            {
                return StatisticListOpened.Content.FirstOrDefault(statisticEvent => statisticEvent.GetType() == typeof(FumbleRecoveryStatistic)) as FumbleRecoveryStatistic;
            }
        }

        SackStatistic CurrentSack
        {
            get
            {
                return StatisticListOpened.Content.FirstOrDefault(statisticEvent => statisticEvent.GetType() == typeof(SackStatistic)) as SackStatistic;
            }
        }

        /// <summary>
        /// Only the first open tackle; EndTackleSucess instead searches all of them by target.
        /// </summary>
        TackleStatistic CurrentTackle
        {
            get
            {
                return StatisticListOpened.Content.FirstOrDefault(statisticEvent => statisticEvent.GetType() == typeof(TackleStatistic)) as TackleStatistic;
            }
        }
        /// <summary>
        /// Every open tackle; several can be open at once, one per target, and EndTackleSucess
        /// picks the one whose target matches.
        /// </summary>
        IEnumerable<TackleStatistic> CurrentTackles
        {
            get
            {
                return StatisticListOpened.Content.OfType<TackleStatistic>();
            }
        }

        ExtraPointStatistic CurrentExtraPoint
        {
            get
            {
                return StatisticListOpened.Content.FirstOrDefault(statisticEvent => statisticEvent.GetType() == typeof(ExtraPointStatistic)) as ExtraPointStatistic;
            }
        }

        TwoPointStatistic CurrentTwoPoint
        {
            get
            {
                return StatisticListOpened.Content.FirstOrDefault(statisticEvent => statisticEvent.GetType() == typeof(TwoPointStatistic)) as TwoPointStatistic;
            }
        }

        InOpponentRedZoneStatistic CurrentRedZone
        {
            get
            {
                // OfType also accepts derived types, unlike the GetType comparisons used by the
                // other lookups.
                return StatisticListOpened.Content.OfType<InOpponentRedZoneStatistic>().FirstOrDefault();
            }
        }


        /// <summary>
        /// Gets the list of oponned/actual statistical event
        /// </summary>
        public StatisticEventList StatisticListOpened
        {
            // Assigned once in the constructor; ExitGame and Release empty it but never replace
            // it, so the change handler stays attached.
            get;
            private set;
        }

        /// <summary>
        /// Gets the list of closed/previous statistical event
        /// </summary>
        public StatisticEventList StatisticListClosed
        {
            // Holds closed events until ExitGame turns them into a GameStatistics;
            // GetTouchdownType and the Closed* lookups read it meanwhile.
            get;
            private set;
        }

        /// <summary>
        /// Gets matchstatistics
        /// </summary>
        public MatchStatistics MatchStats
        {
            // Created in Init, so it is null until Init runs and CleanStat, UpdateMatchSummary,
            // ExitGame and Release all depend on that call.
            get;
            private set;
        }

        /// <summary>
        /// Gets a value indicating whether the active/opened statistice must not be saved/closed
        /// </summary>
        public bool IsFuturSimulationNotRunning
        {
            // Most recording methods check this first, so nothing is logged while the match runs
            // its future simulation.
            get
            {
                // With no match attached, recording is treated as allowed.
                if (this._match == null)
                    return true;
                else
                    return !this._match.IsFuturSimulationRunning;
            }
        }

        /// <summary>
        /// Handles the property changed event in the StatisticEventList
        /// </summary>
        /// <param name="sender">Property StatisticEvent which changed</param>
        /// <param name="e">StatisticEvent's member item change</param>
        private void StatisticEventOpenedElementChanged(StatisticEvent sender, PropertyChangedEventArgs e)
        {
            // Reacts only when IsClosed changes and is now true, so other property changes and
            // reopenings are ignored.
            if (e.PropertyName == "IsClosed" && sender.IsClosed)
            {
                // Removed from the opened list first, so the Current* lookups stop returning it
                // before it appears among the closed events.
                this.StatisticListOpened.Remove(sender);
                var tackle = sender as TackleStatistic;
                if (tackle != null)
                {
                    // A tackle whose IsSuccessFull is false leaves the opened list but is never
                    // added to the closed one, so ExitGame never counts it.
                    if (tackle.IsSuccessFull == false)
                    {
                        return;
                    }
                }

                this.StatisticListClosed.Add(sender);
            }
        }

        /// <summary>
        /// Init match of replay
        /// </summary>
        public void Init()
        {
            // Copies the clock step and both teams' ids and names into the replay header; team 0
            // is treated as local and team 1 as visitor throughout.
            this.MatchReplay.StepInSeconds = this._match.GameTime.GameStepInSecond;
            this.MatchReplay.TeamID0 = this._match.Teams[0].ID;
            this.MatchReplay.TeamID1 = this._match.Teams[1].ID;
            this.MatchReplay.TeamName0 = this._match.Teams[0].TeamName;
            this.MatchReplay.TeamName1 = this._match.Teams[1].TeamName;

            // Falls back to 0 while the SQL match record has no id yet.
            ulong matchId = 0;
            if (this._match.SqlStatMatch.Id != 0)
                matchId = this._match.SqlStatMatch.Id;

            // Team ids are cast to int for the statistics container.
            this.MatchStats = new MatchStatistics(matchId, (int)MatchReplay.TeamID0, (int)MatchReplay.TeamID1);
            // One wrapper is shared by all partial saves of this match and is replaced only by the
            // next Init.
            this._partialStatWrapper = new StatWrapperSql();
        }

        /// <summary>
        /// Removes stored stats for whatever match id the stats formatter currently holds, using a
        /// fresh wrapper rather than the partial-save one.
        /// </summary>
        public void CleanStat(SqlHandler sqlHandler)
        {
            StatWrapperSql statWrapperSql = new StatWrapperSql();
            statWrapperSql.CleanStatDB(MatchStats.DBFormater.MatchID, sqlHandler);
        }

        /// <summary>
        /// Saves an intermediate summary while the match is still in progress; it repeats the
        /// winner rules of Release but marks the match RUNNING.
        /// </summary>
        public void UpdateMatchSummary(SqlHandler sqlHandler)
        {
            // Keeps the formatter's match id in step with the SQL record, which may have received
            // its id after Init.
            this.MatchStats.DBFormater.MatchID = this._match.SqlStatMatch.Id;
            // Team 0's score goes to the local side and team 1's to the visitor side.
            this._match.SqlStatMatch.ScoreLocal = (uint)this._match.Scores[0];
            this._match.SqlStatMatch.ScoreVisitor = (uint)this._match.Scores[1];

            // A tie sets IdTeamWin to 0 (no winner), also after a lead at an earlier save; the null
            // checks come after the comparison.
            if (_match.SqlStatMatch.ScoreLocal > _match.SqlStatMatch.ScoreVisitor && _match.SqlStatMatch.ScoreLocal != null && _match.SqlStatMatch.ScoreVisitor != null)
                _match.SqlStatMatch.IdTeamWin = _match.SqlStatMatch.IdTeamLocal;
            // For example, 14 to 21 sets the visitor as winner.
            if (_match.SqlStatMatch.ScoreLocal < _match.SqlStatMatch.ScoreVisitor && _match.SqlStatMatch.ScoreLocal != null && _match.SqlStatMatch.ScoreVisitor != null)
                _match.SqlStatMatch.IdTeamWin = _match.SqlStatMatch.IdTeamVisitor;
            if (_match.SqlStatMatch.ScoreLocal == _match.SqlStatMatch.ScoreVisitor)
                _match.SqlStatMatch.IdTeamWin = 0;
            // An EXHIBITION match with no winner yet gives the win to the local team.
            if (_match.SqlStatMatch.IdTeamWin == 0 && _match.SqlStatMatch.TypeMatch == TypeMatch.EXHIBITION)
                _match.SqlStatMatch.IdTeamWin = _match.SqlStatMatch.IdTeamLocal;

            // RUNNING marks a partial save; Release later sets PLAYED.
            this._match.SqlStatMatch.TypeStatus = TypeStatus.RUNNING;
            // Possession is stored in whole seconds, for example 1799.6 s rounds to 1800.
            this._match.SqlStatMatch.PossessionLocal = (uint)Math.Round(this._match.PossessionTimeLocal.TotalSeconds);
            this._match.SqlStatMatch.PossessionVisitor = (uint)Math.Round(this._match.PossessionTimeVisitor.TotalSeconds);

            // A false result from the partial save becomes an exception, so callers cannot
            // continue silently with unsaved stats.
            if (this._partialStatWrapper.PartialSaveMatchStat(this.MatchStats.DBFormater, this._match.SqlStatMatch, sqlHandler) == false)
            {
                throw new Exception("Cannot save stats");
            }
        }

        /// <summary>
        /// Input datas of replay on database
        /// </summary>
        /// <param name="sqlHandler">Connection with data base</param>
        public void Release(SqlHandler sqlHandler, bool automatch)
        {
            // Without an SQL match id nothing is written, but the clearing at the end still runs.
            if (this._match.SqlStatMatch.Id != 0)
            {
                // The replay is sorted before SaveDataToDB compresses and serialises it.
                this.MatchReplay.Sort();
                SqlStatReplay stat = this.SaveDataToDB(sqlHandler);

                // Retries the insert once; if that fails too the id stays 0.
                if (stat.Id == 0)
                {
                    stat = this.SaveDataToDB(sqlHandler);
                }

                // An id of 0 means the replay could not be saved, which throws below.
                if (stat.Id > 0)
                {
                    // Same score and winner rules as UpdateMatchSummary: 21 to 14 makes local the
                    // winner, and a 14 to 14 exhibition goes to local.
                    this.MatchStats.DBFormater.MatchID = this._match.SqlStatMatch.Id;
                    this._match.SqlStatMatch.IdStatReplay = stat.Id;
                    this._match.SqlStatMatch.ScoreLocal = (uint)this._match.Scores[0];
                    this._match.SqlStatMatch.ScoreVisitor = (uint)this._match.Scores[1];
                    // Final scores are also handed to the match statistics before they are saved.
                    this.MatchStats.SetFinalScore(_match, this._match.SqlStatMatch);

                    if (_match.SqlStatMatch.ScoreLocal > _match.SqlStatMatch.ScoreVisitor && _match.SqlStatMatch.ScoreLocal != null && _match.SqlStatMatch.ScoreVisitor != null)
                        _match.SqlStatMatch.IdTeamWin = _match.SqlStatMatch.IdTeamLocal;
                    if (_match.SqlStatMatch.ScoreLocal < _match.SqlStatMatch.ScoreVisitor && _match.SqlStatMatch.ScoreLocal != null && _match.SqlStatMatch.ScoreVisitor != null)
                        _match.SqlStatMatch.IdTeamWin = _match.SqlStatMatch.IdTeamVisitor;
                    if (_match.SqlStatMatch.ScoreLocal == _match.SqlStatMatch.ScoreVisitor)
                        _match.SqlStatMatch.IdTeamWin = 0;
                    if (_match.SqlStatMatch.IdTeamWin == 0  && _match.SqlStatMatch.TypeMatch == TypeMatch.EXHIBITION)
                        _match.SqlStatMatch.IdTeamWin = _match.SqlStatMatch.IdTeamLocal;

                    // PLAYED marks the record as final, as opposed to RUNNING from partial saves.
                    this._match.SqlStatMatch.TypeStatus = TypeStatus.PLAYED;
                    this._match.SqlStatMatch.PossessionLocal = (uint)Math.Round(this._match.PossessionTimeLocal.TotalSeconds);
                    this._match.SqlStatMatch.PossessionVisitor = (uint)Math.Round(this._match.PossessionTimeVisitor.TotalSeconds);

                    StatWrapperSql statWrapperSql = new StatWrapperSql();
                    // Outside automatch, stats stored for this match id are cleared before the
                    // full save; automatch keeps them.
                    if (!automatch)
                        statWrapperSql.CleanStatDB(this.MatchStats.DBFormater.MatchID, sqlHandler);
                    // If the stats fail to save, the replay row just inserted is deleted, so no
                    // replay row is left for a match whose stats were not stored.
                    if (statWrapperSql.SaveMatchStat(this.MatchStats.DBFormater, this._match.SqlStatMatch, sqlHandler) == false)
                    {
                        SqlQuery.Delete<SqlTableStatReplay, SqlStatReplay>(stat, sqlHandler);
                        throw new Exception("Cannot save stats");
                    }
                }
                else
                    throw new Exception("Cannot save replay");
            }

            // Resets all per-match state for reuse; an exception above skips this reset.
            this.MatchReplay.Release();
            this.StatisticListOpened.Clear();
            this.StatisticListClosed.Clear();
            this.MatchStats.Clear();
            this._matchPlayedPlayerIds.Clear();
        }

        /// <summary>
        /// Ends the current game and adds its statistics to the match
        /// </summary>
        /// <param name="idGameLocal">Id of the game for the local team</param>
        /// <param name="idGameVisitor">Id of the game for the visitor team</param>
        /// <param name="progressionLocal">Progression of the local team</param>
        public void ExitGame(int idGameLocal, int idGameVisitor, float progressionLocal)
        {
            // The last play's duration is the current game time minus that play's start, for
            // example 812.5 − 790.0 = 22.5 s.
            if (this.MatchReplay.LastReplay != null)
                this.MatchReplay.LastReplay.DurationInSeconds = (float)(this._match.GameTime.ElapsedGameTimeInSecond - this.MatchReplay.LastReplay.StartTimeInSeconds);

            // Each open event is force-closed; if closing fires the handler, that handler removes
            // the item from this same list, and walking from the end keeps the indices still to
            // visit valid.
            for (int i = StatisticListOpened.Content.Count - 1; i >= 0; i--)
            {
                StatisticListOpened.Content[i].DefaultClose();
            }
            // Drops anything still left open, so the next game starts with an empty opened list.
            this.StatisticListOpened.Clear();

            GameStatistics gameStat = new GameStatistics();
            // The visitor's progression is the negation of the local one, for example 12.5 for
            // local gives −12.5 for visitor.
            gameStat.Init(this.StatisticListClosed, idGameLocal, idGameVisitor, progressionLocal, 0f - progressionLocal);
            // Cleared after building the game statistics, so the next game's Closed* lookups and
            // block duplicate checks start empty.
            this.StatisticListClosed.Clear();
            MatchStats.Add(gameStat, _match);
        }

        /// <summary>
        /// Compute starting deep y position of the replay from the playerbody position
        /// </summary>
        /// <param name="player">Player's body</param>
        /// <returns>Starting point in meter</returns>
        private float GetStartingDeep(Player player)
        {
            // Starting depth is the player's Y, unless that lies behind the scrimmage line in the
            // team's direction, in which case the line itself is used.
            var point = player.BodyData.Position;
            var yStartingDeep = (float)point.Y;


            // With direction +1 and the line at 10, a player at 7 gives (7−10)·1 = −3 < 0, so the
            // start is 10; a player at 13 keeps 13.
            if ((yStartingDeep - _match.GamePosition.Y) * _match.Teams[player.TeamIndex].Direction.Y < 0)
                yStartingDeep = (float)_match.GamePosition.Y;

            return yStartingDeep;
        }

        /// <summary>
        /// Compute progression of the player from the playerbody position
        /// </summary>
        /// <param name="player">Player's body</param>
        /// <param name="yStartingDeep">Entry position of the player</param>
        /// <returns>Progression in meter</returns>
        private float ComputeProgression(Player player, float yStartingDeep)
        {
            var point = player.BodyData.Position;
            // Signed metres gained along the team's attack direction; with direction −1, a start
            // of 20 and a position of 12, the result is (12−20)·−1 = 8.
            var yProgression = (float)(point.Y - yStartingDeep) * (float)_match.Teams[player.TeamIndex].Direction.Y;

            return yProgression;
        }

        /// <summary>
        /// Signed distance past the scrimmage line in the player's direction; it is negative behind
        /// the line, which is how sacks record their loss.
        /// </summary>
        private float GetDistanceFromScrimmageLine(Player player)
        {
            var position = player.BodyData.Position;
            return (float)(position.Y - _match.GamePosition.Y) * (float)_match.Teams[player.TeamIndex].Direction.Y;
        }

        /// <summary>
        /// Equality comes from BlockStatisticComparer rather than object identity; since the closed
        /// list is emptied per game, an equal block is logged at most once per game.
        /// </summary>
        public bool IsBlockAlreadyInClosedList(BlockStatistic block)
        {
            List<BlockStatistic> closedblockes = new List<BlockStatistic>();
            foreach (var evt in StatisticListClosed.Content.Where(statEvent => statEvent.GetType() == typeof(BlockStatistic)))
            {
                closedblockes.Add(evt as BlockStatistic);
            }

            BlockStatisticComparer comparer = new BlockStatisticComparer();
            return closedblockes.Contains(block, comparer);
        }


        /// <summary>
        /// Logs at most one red-zone entry per team per drive: team 0 on drive 3 is logged once, a
        /// repeat on drive 3 is ignored, and drive 4 logs again.
        /// </summary>
        public void AddInOpponentRedZone(int teamIndex, int drive)
        {
            if (IsFuturSimulationNotRunning && _lastDrive[teamIndex] != drive)
            {
                InOpponentRedZoneStatistic redZoneStat = new InOpponentRedZoneStatistic(teamIndex, drive, _match.GameTime.TotalElapsedInSecond);
                // Left open, so it is closed by ExitGame's default close and not here.
                StatisticListOpened.Add(redZoneStat);
                _lastDrive[teamIndex] = drive;
                // Remembered so that AddScoreEvent can tell whether a touchdown came on a drive
                // that reached the red zone.
                _lastRedZoneStatistic[teamIndex] = redZoneStat;
            }
        }

        /// <summary>
        /// A one-shot event: added to the opened list and closed at once, so the change handler
        /// moves it straight to the closed list, the same pattern the other Add* methods use.
        /// </summary>
        public void AddTouchDownRedZone(int teamIndex, int drive)
        {
            if (IsFuturSimulationNotRunning)
            {
                TouchDownRedZoneStatistic touchDownRedZoneStat = new TouchDownRedZoneStatistic(teamIndex, drive, _match.GameTime.TotalElapsedInSecond);
                StatisticListOpened.Add(touchDownRedZoneStat);
                touchDownRedZoneStat.Close();
            }
        }
        public void BeginRush(Player rusher)
        {
            if (IsFuturSimulationNotRunning)
            {
                // Opens a rush from the clamped starting depth; EndRush measures gained yards from
                // this value.
                StatisticListOpened.Add(new RushStatistic(rusher, this.GetStartingDeep(rusher), this._match.GameTime.TotalElapsedInSecond));
            }
        }

        /// <summary>
        /// The end of a rush of a player
        /// </summary>
        /// <param name="rusher">Player who is rushing</param>
        public void EndRush(Player rusher, bool IsTouchDown)
        {
            // Read once, because closing the rush below removes it from the opened list.
            var rushStatistic = CurrentRush;
            // Only the player who opened the rush can end it, and a null rusher or no open rush
            // does nothing.
            if (IsFuturSimulationNotRunning == true && rushStatistic != null && rusher != null && rushStatistic.PlayerID == (long)rusher.Id)
            {
                float rushProgression = ComputeProgression(rusher, rushStatistic.YStartingDeepInMeters);
                // The replay gets whole yards, MeterToYard's result rounded, for example 7.6
                // becomes 8.
                this.MatchReplay.LastReplay.AddRush(rusher.Id, (sbyte)Math.Round(Tools.MeterToYard(rushProgression)));
                rushStatistic.Close(rusher, rushProgression, false, IsTouchDown);
            }
        }

        /// <summary>
        /// The punt's starting depth is clamped to the scrimmage line like a rush start.
        /// </summary>
        public void BeginPunt(BallData ballData, Player punter)
        {
            if (IsFuturSimulationNotRunning)
            {
                StatisticListOpened.Add(new PuntStatistic(punter, this.GetStartingDeep(punter), this._match.GameTime.TotalElapsedInSecond));
            }
        }

        public void EndPunt(BallData ballData)
        {
            var puntStatisitc = CurrentPunt;
            if (IsFuturSimulationNotRunning && puntStatisitc != null)
            {
                // When an opponent holds the ball as the punt ends, a punt return opens at his
                // position.
                if (ballData.Player != null && ballData.Player.TeamIndex != puntStatisitc.TeamIndex)
                {
                    _match.ReplayLogger.BeginPuntReturn(ballData);
                }

                // Punt distance is the ball carrier's Y minus the punter's start, signed by the
                // punting team's direction.
                float progressionPunt = (float)((ballData.Player.BodyData.Position.Y - puntStatisitc.YStartingDeepInMeters) * this._match.Teams[puntStatisitc.TeamIndex].Direction.Y);
                // Also records whether the ball lies within the opponent's 20 yards, judged for
                // the punting team.
                puntStatisitc.Close(progressionPunt, _match.IsInOpponent20Yards(puntStatisitc.TeamIndex, ballData.Position));
            }
        }

        public void BeginPuntReturn(BallData ballData)
        {
            if (IsFuturSimulationNotRunning && ballData.Player != null)
            {
                // A return starts at the returner's raw Y, without the scrimmage-line clamp used
                // for rushes.
                StatisticListOpened.Add(new PuntReturnStatistic(ballData.Player, (float)ballData.Player.BodyData.Position.Y, this._match.GameTime.TotalElapsedInSecond));
            }
        }

        public void EndPuntReturn(Player tackler, Player target)
        {
            var puntReturnStatistic = CurrentPuntReturn;

            if (IsFuturSimulationNotRunning && puntReturnStatistic != null)
            {
                // Return progression is measured in the returner's own direction, from where the
                // return began.
                float progression = ComputeProgression(target, puntReturnStatistic.YStartingDeepInMeters);
                puntReturnStatistic.Close(progression);
                                                                             
                if (ClosedPunt != null)
                {
                    // The closed punt is charged with the negated return, so a 15 m return lowers
                    // it by 15.
                    ClosedPunt.AddPuntReturn(-progression);
                }
            }
        }

        /// <summary>
        /// A kickoff starts at a fixed depth set by a constant, on the side opposite to the kicking
        /// team's direction: a team moving toward +Y kicks from −KickOffStartY.
        /// </summary>
        private float GetKickOffStartingDeep(Player kicker)
        {
            if (this._match.Teams[kicker.TeamIndex].Direction.Y > 0)
                return (float)(-Constant.KickOffStartY);
            else
                return (float)Constant.KickOffStartY;
        }

        public void BeginKickOff(BallData ballData, Player kicker)
        {
            if (IsFuturSimulationNotRunning)
            {
                StatisticListOpened.Add(new KickOffStatistic(kicker, GetKickOffStartingDeep(kicker), this._match.GameTime.TotalElapsedInSecond));
            }
        }

        public void EndKickOff(BallData ballData)
        {
            if (IsFuturSimulationNotRunning && CurrentKickOff != null)
            {
                // A return opens only when the ball ends in the hands of a receiving-team player.
                if (ballData.Player != null && CurrentKickOff.TeamIndex != ballData.Player.TeamIndex)
                {
                    _match.ReplayLogger.BeginKickOffReturn(ballData);
                }

                // Like the punt, this uses the carrier without a null check; the end zone test
                // uses the kicking team, whose opponent end zone is the receivers' own.
                float progression = (float)((ballData.Player.BodyData.Position.Y - CurrentKickOff.YStartingDeepInMeters) * this._match.Teams[CurrentKickOff.TeamIndex].Direction.Y);
                // Rounded whole yards go into the replay under the kicker's id, while the
                // statistic keeps metres.
                sbyte progressionInYards = (sbyte)Math.Round(Tools.MeterToYard(progression));
                this.MatchReplay.LastReplay.AddKickOff((ulong)CurrentKickOff.PlayerID, progressionInYards);
                CurrentKickOff.Close(progression, _match.IsInOpponentEndZone(CurrentKickOff.TeamIndex, ballData.Position));
                
            }
        }

        public void BeginKickOffReturn(BallData ballData)
        {
            if (IsFuturSimulationNotRunning && ballData.Player != null)
            {
                StatisticListOpened.Add(new KickOffReturnStatistic(ballData.Player, (float)ballData.Player.BodyData.Position.Y, this._match.GameTime.TotalElapsedInSecond));
            }
        }

        /// <summary>
        /// Only the player who opened the return can end it; EndTackleSucess calls this with the
        /// tackled player as target.
        /// </summary>
        public void EndKickOffReturn(Player tackler, Player target)
        {
            if (IsFuturSimulationNotRunning && CurrentKickOffReturn != null && CurrentKickOffReturn.PlayerID == (long)target.Id)
            {
                CurrentKickOffReturn.Close(ComputeProgression(target, CurrentKickOffReturn.YStartingDeepInMeters));
            }
        }

        /// <summary>
        /// Precise the fieldgoal punt
        /// </summary>
        /// <param name="kicker">Player who performs the fieldgoal</param>
        /// <param name="distance">FieldGoal distance in meters</param>
        public void BeginFieldGoal(Player kicker, float distance)
        {
            // After a touchdown the kick is logged as an extra point instead; no field-goal
            // statistic and no replay action are added.
            if (IsFuturSimulationNotRunning)
            {
                if (this._match.TouchdownHappen)
                {
                    this.BeginExtraPoint(kicker);
                    return;
                }

                StatisticListOpened.Add(new FieldGoalStatistic(kicker, distance, this._match.GameTime.TotalElapsedInSecond));

                // Distance is sent as whole yards in a byte.
                byte distanceInYards = (byte)Math.Round(Tools.MeterToYard(distance));
                this.MatchReplay.LastReplay.AddFieldGoal(kicker.Id, distanceInYards);
            }
        }

        /// <summary>
        /// Precise the extra points punt
        /// </summary>
        /// <param name="kicker">Player who performs the extra points</param>
        public void BeginExtraPoint(Player kicker)
        {
            if (IsFuturSimulationNotRunning)
            {
                StatisticListOpened.Add(new ExtraPointStatistic(kicker, this._match.GameTime.TotalElapsedInSecond));
            }
        }

        /// <summary>
        /// The end of fieldgoal
        /// </summary>
        public void EndFieldGoal()
        {
            // Only the scoring path calls this, so a missed kick leaves its statistic open until
            // ExitGame force-closes it.
            var fieldGoalStat = CurrentFieldGoal;
            if (IsFuturSimulationNotRunning)
            {
                if (fieldGoalStat != null)
                {
                    fieldGoalStat.Close();

                    // The replay's first FieldGoal action in the last play is marked as
                    // successful.
                    FieldGoal fg = this.MatchReplay.LastReplay.Actions.GetContainer().FirstOrDefault(action => action.GetType() == typeof(FieldGoal)) as FieldGoal;
                    if (fg != null)
                        fg.IsSucessFull = true;
                }
            }
        }

        /// <summary>
        /// The start of a two point conversion
        /// </summary>
        /// <param name="teamIndex">team index</param>
        public void BeginTwoPoint(int teamIndex)
        {
            // The two-point attempt is keyed by team only; EndTwoPoint closes it for a player of
            // that team.
            if (IsFuturSimulationNotRunning)
            {
                StatisticListOpened.Add(new TwoPointStatistic(teamIndex, _match.GameTime.TotalElapsedInSecond));
            }
        }

        /// <summary>
        /// The end of a two point conversion
        /// </summary>
        public void EndTwoPoint(Player player)
        {
            if (IsFuturSimulationNotRunning)
            {
                var twoPointStatistic = CurrentTwoPoint;
                // A scorer from the other team leaves the attempt open.
                if (twoPointStatistic != null && player.TeamIndex == twoPointStatistic.TeamIndex)
                    twoPointStatistic.Close(player);
            }
        }

        /// <summary>
        /// The start and the end of a foul
        /// </summary>
        /// <param name="teamIndex">team index</param>
        /// <param name="lostYards">yards lost by the penality</param>
        public void AddFoul(int teamIndex, int lostYards)
        {
            // Fouls are one-shot events, opened and closed at once with the yards lost.
            if (IsFuturSimulationNotRunning)
            {
                var foulStatistic = new FoulStatistic(teamIndex, lostYards, _match.GameTime.TotalElapsedInSecond);
                StatisticListOpened.Add(foulStatistic);
                foulStatistic.Close();
            }
        }

        /// <summary>
        /// The start of a time out
        /// </summary>
        /// <param name="teamName">team name</param>
        public void AddTimeOut(string teamName)
        {
            // Unlike most methods, this writes to the last play even while the future simulation
            // runs.
            this.MatchReplay.LastReplay.AddTimeOut(teamName);
        }

        /// <summary>
        /// The start of a touchback
        /// </summary>
        public void AddTouchBack()
        {
            // Also writes straight to the last play, with no future-simulation check.
            this.MatchReplay.LastReplay.AddTouchback();
        }


        /// <summary>
        /// Every attempt is one event, whatever the outcome.
        /// </summary>
        public void AddFirstDownAttempt(int teamIndex, int currentDown)
        {
            if (IsFuturSimulationNotRunning)
            {
                FirstDownAttStatistic stat = new FirstDownAttStatistic(teamIndex, currentDown, _match.GameTime.TotalElapsedInSecond);
                StatisticListOpened.Add(stat);
                stat.Close();
            }
        }

        public void AddFirstDownCompleted(int teamIndex, int currentDown)
        {
            if (IsFuturSimulationNotRunning)
            {
                // A closed pass anywhere in the current game's closed list takes precedence over a
                // closed rush; if neither exists, no first-down event is logged.
                if (ClosedPass != null)
                {
                    FirstDownOnPassStatistic stat = new FirstDownOnPassStatistic(teamIndex, currentDown, _match.GameTime.TotalElapsedInSecond);
                    StatisticListOpened.Add(stat);
                    stat.Close();

                }
                else if (ClosedRush != null)
                {
                    FirstDownOnRunStatistic stat = new FirstDownOnRunStatistic(teamIndex, currentDown, _match.GameTime.TotalElapsedInSecond);
                    StatisticListOpened.Add(stat);
                    stat.Close();

                }

            }
        }

        /// <summary>
        /// A first down gained by a foul is a one-shot event, independent of any pass or rush.
        /// </summary>
        public void AddFirstDownOnFoul(int teamIndex, int currentDown)
        {
            if (IsFuturSimulationNotRunning)
            {
                FirstDownOnFoulStatistic stat = new FirstDownOnFoulStatistic(teamIndex, currentDown, _match.GameTime.TotalElapsedInSecond);
                StatisticListOpened.Add(stat);
                stat.Close();
            }
        }

        /// <summary>
        /// A player start an interception
        /// </summary>
        /// <param name="interceptor">interceptor</param>
        public void BeginInterception(Player interceptor, bool isDeflected)
        {
            if (IsFuturSimulationNotRunning)
            {
                // Only an opponent of the open pass's team can intercept or deflect; without an
                // open pass nothing is logged.
                var passStatistic = CurrentPass;
                if (passStatistic != null && passStatistic.TeamIndex != interceptor.TeamIndex)
                {
                    InterceptionStatistic newStat = new InterceptionStatistic(interceptor, isDeflected, (float)interceptor.BodyData.Position.Y, _match.GameTime.TotalElapsedInSecond);
                    StatisticListOpened.Add(newStat);
                    // A full interception closes the pass as intercepted, while a deflection
                    // leaves the pass open and only counts a deflection.
                    if (!isDeflected)
                    {
                        this.EndPassFaillure(TypePassFaillure.Interception, 0);
                    }
                    else
                    {
                        this.MatchReplay.LastReplay.AddDeflection(interceptor.Id);

                        // The pass is looked up again; it is still open after a deflection.
                        if (CurrentPass != null)
                            CurrentPass.AddDeflection();

                    }
                }
            }
        }

        /// <summary>
        /// A player end an interception
        /// </summary>
        /// <param name="interceptor">interceptor</param>
        private void EndInterception(Player interceptor)
        {
            // Called on a touchdown and after a completed tackle, so an interception return ends
            // at whichever comes first.
            if (IsFuturSimulationNotRunning)
            {
                var interceptionStatistic = CurrentInterception;
                // Only the player who intercepted can end it; deflections are excluded by the
                // CurrentInterception lookup itself.
                if (interceptionStatistic != null && interceptionStatistic.PlayerID == (int)interceptor.Id)
                {
                    float yProgression = ComputeProgression(interceptor, interceptionStatistic.YStartingDeepInMeters);
                    interceptionStatistic.Close(yProgression);
                    this.MatchReplay.LastReplay.AddInterception(interceptor.Id, (sbyte)yProgression);
                }
            }
        }

        /// <summary>
        /// Saves a fumble forced
        /// </summary>
        /// <param name="tackler"></param>
        public void AddFumbleForced(Player tackler)
        {
            // A forced fumble is a one-shot statistic plus a replay action for the tackler.
            if (IsFuturSimulationNotRunning)
            {
                var stat = new FumbleForcedStatistic(tackler, _match.GameTime.TotalElapsedInSecond);
                StatisticListOpened.Add(stat);
                stat.Close();

                this.MatchReplay.LastReplay.AddFumbleForced(tackler.Id);
            }
        }

        /// <summary>
        /// A player start a fumble
        /// </summary>
        /// <param name="player">player</param>
        public void BeginFumble(Player player)
        {
            if (IsFuturSimulationNotRunning)
            {
                // The fumble stays open until EndFumble learns who recovered the ball.
                StatisticListOpened.Add(new FumbleStatistic(player, this._match.GameTime.TotalElapsedInSecond));

                this.MatchReplay.LastReplay.AddFumble(player.Id);

                // If the fumbler is the thrower of the open pass, the pass closes as a fumble.
                if (CurrentPass != null && CurrentPass.PlayerID == (long)player.Id)
                    this.EndPassFaillure(TypePassFaillure.Fumble, 0);

                // A fumble ends any open sack as not a safety, and any open fumble recovery as not
                // a touchdown.
                this.EndSack(false);
                this.EndFumbleRecovery(false);
            }
        }

        /// <summary>
        /// A player end a fumble
        /// </summary>
        /// <param name="data">ball data</param>
        public void EndFumble(BallData data)
        {
            if (IsFuturSimulationNotRunning && CurrentFumble != null)
            {
                // It is a turnover when the recovering player's team differs from the fumbler's.
                bool isTurnOver = CurrentFumble.TeamIndex != data.Player.TeamIndex;
                // The recovery is handled before the fumble closes, so open rush and reception
                // events are settled first.
                BeginFumbleRecovery(data.Player, isTurnOver);

                CurrentFumble.Close(isTurnOver);
            }
        }

        /// <summary>
        /// Start a fumble recovery
        /// </summary>
        /// <param name="player">player</param>
        public void BeginFumbleRecovery(Player player, bool isTurnOver)
        {
            if (IsFuturSimulationNotRunning)
            {
                // A recovery statistic exists only for turnovers; a player recovering his own
                // team's fumble gets none.
                if (isTurnOver)
                    StatisticListOpened.Add(new FumbleRecoveryStatistic(player, _match.GameTime.TotalElapsedInSecond));

                var rusher = CurrentRush;
                if (rusher != null)
                {
                    // A rush by the other team is force-closed without yardage; a rush by the
                    // recovering team ends normally, measured at the rusher's current position.
                    if (rusher.TeamIndex != player.TeamIndex)
                        rusher.DefaultClose();
                    else
                        this.EndRush(CurrentRusher, false);
                }

                var receiver = CurrentReception;
                if (receiver != null)
                {
                    // A reception by the other team is force-closed with 0; one by the recovering
                    // team ends with measured yardage.
                    if (receiver.TeamIndex != player.TeamIndex)
                        receiver.DefaultClose(0);
                    else
                        this.EndReception(CurrentReceiver);
                }
            }
        }

        /// <summary>
        /// End a fumble recovery
        /// </summary>
        /// <param name="touchdown">whether the recovery ends with a touchdown</param>
        public void EndFumbleRecovery(bool touchdown)
        {
            // Closes any open recovery regardless of player; BeginFumble uses it with false.
            var fumbleRecoveryStatistic = CurrentFumbleRecovery;
            if (IsFuturSimulationNotRunning && fumbleRecoveryStatistic != null)
            {
                fumbleRecoveryStatistic.Close(touchdown);
            }
        }

        /// <summary>
        /// End a fumble recovery
        /// </summary>
        /// <param name="player">player</param>
        public void EndFumbleRecovery(Player player, bool touchdown)
        {
            var fumbleRecoveryStatistic = CurrentFumbleRecovery;
            // This overload closes the recovery only for the player who holds it.
            if (IsFuturSimulationNotRunning && fumbleRecoveryStatistic != null && fumbleRecoveryStatistic.PlayerID == (long)player.Id)
            {
                fumbleRecoveryStatistic.Close(touchdown);
            }
        }

        /// <summary>
        /// Attach a succefull block on targeting player to thrower
        /// </summary>
        /// <param name="blocker">Player who play the block</param>
        /// <param name="target">Player who is pass target</param>
        public void AddBlockPassSuccess(Player blocker, Player target)
        {
            if (IsFuturSimulationNotRunning)
            {
                // The third argument is false for pass blocks and true for run blocks; the target
                // id is cast to int.
                BlockStatistic stat = new BlockStatistic(blocker, (int)target.Id, false, _match.GameTime.TotalElapsedInSecond);

                // A block equal to one already closed this game is dropped, so repeated calls for
                // the same matchup log it once.
                if (!this.IsBlockAlreadyInClosedList(stat))
                {
                    StatisticListOpened.Add(stat);
                    stat.Close(true);
                }
            }
        }

        /// <summary>
        /// Attach a failure block on targeting player to thrower
        /// </summary>
        /// <param name="blocker">Player who play the block</param>
        /// <param name="target">Player who is pass target</param>
        public void AddBlockPassFailure(Player blocker, Player target)
        {
            if (IsFuturSimulationNotRunning)
            {
                BlockStatistic stat = new BlockStatistic(blocker, (int)target.Id, false, _match.GameTime.TotalElapsedInSecond);

                if (!this.IsBlockAlreadyInClosedList(stat))
                {
                    StatisticListOpened.Add(stat);
                    stat.Close(false);
                }
            }
        }

        /// <summary>
        /// Attach a succefull block on targeting player to thrower
        /// </summary>
        /// <param name="blocker">Player who play the block</param>
        /// <param name="target">Player who is pass target</param>
        public void AddBlockRunSuccess(Player blocker, Player target)
        {
            if (IsFuturSimulationNotRunning)
            {
                BlockStatistic stat = new BlockStatistic(blocker, (int)target.Id, true, _match.GameTime.TotalElapsedInSecond);

                if (!this.IsBlockAlreadyInClosedList(stat))
                {
                    StatisticListOpened.Add(stat);
                    stat.Close(true);
                }
            }
        }

        /// <summary>
        /// Attach a failure block on targeting player to thrower
        /// </summary>
        /// <param name="blocker">Player who play the block</param>
        /// <param name="target">Player who is pass target</param>
        public void AddBlockRunFailure(Player blocker, Player target)
        {
            if (IsFuturSimulationNotRunning)
            {
                BlockStatistic stat = new BlockStatistic(blocker, (int)target.Id, true, _match.GameTime.TotalElapsedInSecond);

                if (!this.IsBlockAlreadyInClosedList(stat))
                {
                    StatisticListOpened.Add(stat);
                    stat.Close(false);
                }
            }
        }

        /// <summary>
        /// Attach a sack performed by a player on the targeted player to game statistic
        /// </summary>
        /// <param name="player">Player who performs the sack</param>
        /// <param name="target">Player who suffers the sack</param>
        public void BeginSack(Player player, Player target)
        {
            if (IsFuturSimulationNotRunning)
            {

                // The sack stays open until EndSack; both it and the one-shot suffered event carry
                // the target's distance from the line, negative behind it.
                StatisticListOpened.Add(new SackStatistic(player, this.GetDistanceFromScrimmageLine(target), this._match.GameTime.TotalElapsedInSecond));
                SackSufferedStatistic sackSufferedStat = new SackSufferedStatistic(target, this.GetDistanceFromScrimmageLine(target), this._match.GameTime.TotalElapsedInSecond);
                StatisticListOpened.Add(sackSufferedStat);
                sackSufferedStat.Close();


                //track the sack allowed statistic for the nearest interior line.
                if (_match.TeamsData[target.TeamIndex].AnnouncementTargets.ContainsKey(player.Job))
                {
                    // The first announcement target for the sacker's job on the target's team
                    // names the job of the player charged with allowing the sack.
                    PlayerJob mainOpponentJob = this._match.TeamsData[target.TeamIndex].AnnouncementTargets[player.Job][0].job;
                    Player mainOpponent = this._match.GetPlayerInTeamFromPlayerType(target.TeamIndex, mainOpponentJob.type);

                    // No player of that job on the field means no sack-allowed event.
                    if (mainOpponent != null)
                    {
                        SackAllowedStatistic sackAllowedStat = new SackAllowedStatistic(mainOpponent, this._match.GameTime.TotalElapsedInSecond);
                        StatisticListOpened.Add(sackAllowedStat);
                        sackAllowedStat.Close();
                    }
                }

                // The replay stores the loss as positive whole yards, for example a MeterToYard
                // result of −7.4 becomes 7.
                byte distance = (byte)Math.Abs(Math.Round(Tools.MeterToYard(this.GetDistanceFromScrimmageLine(target))));
                this.MatchReplay.LastReplay.AddSack(player.Id, target.Id, distance);
            }
        }

        /// <summary>
        /// Closes the open sack as a safety or not; BeginFumble closes it with false and a safety
        /// score with true.
        /// </summary>
        public void EndSack(bool isSafety)
        {
            if (IsFuturSimulationNotRunning && CurrentSack != null)
                CurrentSack.Close(isSafety);
        }

        /// <summary>
        /// Get Type of Touchdown for player
        /// </summary>
        /// <param name="player"></param>
        /// <returns></returns>
        public TypeStat? GetTouchdownType(Player player)
        {
            // Gathers this player's events from both lists, newest StartSecond first, so his most
            // recent event decides the touchdown type.
            List<StatisticEvent> statisticEvents = StatisticListClosed.Content.Union(StatisticListOpened.Content).Where(statisticEvent => statisticEvent.PlayerID == (long)player.Id).OrderByDescending(statisticEvent => statisticEvent.StartSecond).ToList();
            TypeStat? currentTypeStat = null;

            // With no events the loop is skipped and the rush type below is used.
            if (statisticEvents.Count == 0)
                Console.WriteLine("Error");
            else
            {
                // Stops at the first event that maps to a type; other events are passed over.
                for (int i = 0; currentTypeStat == null && i < statisticEvents.Count; i++)
                {
                    StatisticEvent stat = statisticEvents[i];
                    Type type = stat.GetType();
                    // A failed reception is skipped, so an older event can decide; for example, a
                    // successful reception at 120 s beats a rush at 100 s.
                    if (type == typeof(ReceptionStatistic) && (stat as ReceptionStatistic).IsSuccessFull)
                        currentTypeStat = TypeStat.SCORE_TD_RCV;
                    else if (type == typeof(RushStatistic))
                        currentTypeStat = TypeStat.SCORE_TD_RUSH;
                    else if (type == typeof(PuntReturnStatistic))
                        currentTypeStat = TypeStat.SCORE_TD_PRET;
                    else if (type == typeof(KickOffReturnStatistic))
                        currentTypeStat = TypeStat.SCORE_TD_KRET;
                    else if (type == typeof(InterceptionStatistic) && (stat as InterceptionStatistic).IsDeflected == false)
                        currentTypeStat = TypeStat.SCORE_TD_INT;
                    else if (type == typeof(FumbleRecoveryStatistic))
                    {
                        var lastEvents = StatisticListClosed.Content.Union(StatisticListOpened.Content);
                        // Counts receptions and rushes by any player of the scorer's team in both
                        // lists; any at all make a recovered fumble count as a rushing touchdown,
                        // otherwise it is a fumble-return touchdown.
                        int count = lastEvents.Count(statisticEvent => statisticEvent.TeamIndex == player.TeamIndex && (statisticEvent.GetType() == typeof(ReceptionStatistic) || statisticEvent.GetType() == typeof(RushStatistic)));
                        if (count > 0)
                            currentTypeStat = TypeStat.SCORE_TD_RUSH;
                        else
                            currentTypeStat = TypeStat.SCORE_TD_FUM;
                    }
                    else if (type == typeof(FieldGoalBlockedStatistic))
                        currentTypeStat = TypeStat.SCORE_TD_BLKFG;
                    else if (type == typeof(PuntBlockedStatistic))
                        currentTypeStat = TypeStat.SCORE_TD_BLKP;
                }
            }

            // With no match the type defaults to a rushing touchdown, so the result always has a
            // value.
            if (!currentTypeStat.HasValue)
                currentTypeStat = TypeStat.SCORE_TD_RUSH;

            return currentTypeStat;
        }

        /// <summary>
        /// Attach a score event of a player to game statistic
        /// </summary>
        /// <param name="scoreEvent">Type of score event</param>
        /// <param name="player">Player who score</param>
        public void AddScoreEvent(Match.ScoreEvent scoreEvent, Player player, int teamIndex = 0)
        {
            if (IsFuturSimulationNotRunning)
            {
                ScoreStatistic score;
                switch (scoreEvent)
                {
                    case Match.ScoreEvent.TouchDown:
                        // Open interception and recovery returns by the scorer end first, then an
                        // open rush, or failing that an open reception.
                        EndInterception(player);
                        EndFumbleRecovery(player, true);
                        if (CurrentRusher != null)
                            EndRush(CurrentRusher, true);
                        else if (CurrentReceiver != null)
                        {
                            EndReception(CurrentReceiver);
                            // The closed pass is credited with the touchdown when the score came
                            // from a reception.
                            if(ClosedPass != null)
                                ClosedPass.AddTouchdown(_match.GameTime.TotalElapsedInSecond);
                        }

                        var currentFumbleRecoveryStatistic = CurrentFumbleRecovery;
                        // A recovery still open for the scorer is closed as a touchdown.
                        if (currentFumbleRecoveryStatistic != null && currentFumbleRecoveryStatistic.PlayerID == (long)player.Id)
                            currentFumbleRecoveryStatistic.Close(true);

                        score = new ScoreStatistic(player, scoreEvent, this.GetTouchdownType(player), this._match.GameTime.TotalElapsedInSecond);

                        // A red-zone touchdown is logged only if the team's last red-zone entry
                        // was on its current drive: an entry on drive 5 with a score on drive 5
                        // counts, a score on drive 6 does not.
                        if (_lastRedZoneStatistic[player.TeamIndex] != null && _lastRedZoneStatistic[player.TeamIndex].Drive == this._match.Teams[player.TeamIndex].CurrentDrive)
                        {
                            this.AddTouchDownRedZone(player.TeamIndex, _lastRedZoneStatistic[player.TeamIndex].Drive);
                        }

                        break;
                    // A safety is credited to the team index argument, which defaults to 0, not to
                    // a player.
                    case Match.ScoreEvent.Safety:
                        this.EndSack(true);
                        score = new ScoreStatistic(teamIndex, scoreEvent, this._match.GameTime.TotalElapsedInSecond);
                        break;
                    case Match.ScoreEvent.FieldGoal:
                        // The field goal is marked successful only here, when it scores.
                        this.EndFieldGoal();

                        score = new ScoreStatistic(player, scoreEvent, this._match.GameTime.TotalElapsedInSecond);
                        break;
                    case Match.ScoreEvent.ExtraPoint:
                        this.EndExtraPoint();

                        score = new ScoreStatistic(player, scoreEvent, this._match.GameTime.TotalElapsedInSecond);
                        break;
                    case Match.ScoreEvent.TwoPoint:
                        this.EndTwoPoint(player);
                        score = new ScoreStatistic(player, scoreEvent, this._match.GameTime.TotalElapsedInSecond);
                        break;
                    default:
                        score = new ScoreStatistic(player, scoreEvent, this._match.GameTime.TotalElapsedInSecond);
                        break;
                }

                // The cast keeps the numeric value, so each score event maps to the replay score
                // type with the same number.
                this.MatchReplay.LastReplay.AddScoreAction(player.Id, (ScoreAction.ScoreType)scoreEvent);
                // The score itself is a one-shot event, moved to the closed list on close.
                StatisticListOpened.Add(score);
                score.Close();
            }
        }

        /// <summary>
        /// A team-only score: a statistic is logged, but no replay action is added.
        /// </summary>
        public void AddScoreEvent(Match.ScoreEvent scoreEvent, int teamIndex)
        {
            if (IsFuturSimulationNotRunning)
            {
                ScoreStatistic score = new ScoreStatistic(teamIndex, scoreEvent, this._match.GameTime.TotalElapsedInSecond);
                StatisticListOpened.Add(score);
                score.Close();
            }
        }

        /// <summary>
        /// Closes an open extra point only; called from the extra-point scoring path.
        /// </summary>
        private void EndExtraPoint()
        {
            if (this.CurrentExtraPoint != null)
                this.CurrentExtraPoint.Close();
        }

        /// <summary>
        /// A player start a pass
        /// </summary>
        /// <param name="sender">Player</param>
        public void BeginPass(Player sender, bool passForced)
        {
            if (IsFuturSimulationNotRunning)
            {
                // The start is clamped to the scrimmage line, and passForced is kept so that a
                // pass touching the floor can later be reported as forced.
                PassStatistic pass = new PassStatistic(sender, GetStartingDeep(sender), this._match.GameTime.TotalElapsedInSecond, passForced);
                StatisticListOpened.Add(pass);
            }
        }

        /// <summary>
        /// A player end a pass succefully
        /// </summary>
        /// <param name="receiver">Player</param>
        public void EndPassSuccess(Player receiver)
        {
            if (IsFuturSimulationNotRunning && CurrentPass != null)
            {
                // Pass yardage runs from the thrower's start to the receiver's position, in the
                // receiver's direction.
                float passProgression = ComputeProgression(receiver, CurrentPass.YStartingDeepInMeters);
                sbyte passProgressionInYards = (sbyte)Math.Round(Tools.MeterToYard(passProgression));

                // The replay gets rounded whole yards, while the statistic keeps metres.
                this.MatchReplay.LastReplay.AddPass((ulong)CurrentPass.PlayerID, receiver.Id, passProgressionInYards);

                CurrentPass.Close(receiver, passProgression);
            }
        }

        /// <summary>
        /// A player end a pass with a failure
        /// </summary>
        /// <param name="faillure">Type of failure</param>
        /// <param name="looseInMeters">Lose of meters</param>
        public void EndPassFaillure(TypePassFaillure faillure, float looseInMeters)
        {
            // Read once, because closing the pass removes it from the opened list.
            var currentPass = CurrentPass;
            if (IsFuturSimulationNotRunning && currentPass != null)
            {
                switch (faillure)
                {
                    case TypePassFaillure.Interception:
                        // Interceptions and fumbles use their own close methods with the metres
                        // lost; the other failures use a default close.
                        currentPass.CloseByInterception(looseInMeters);
                        this.MatchReplay.LastReplay.AddPassFailed((ulong)currentPass.PlayerID, PassFailed.FailureType.Intercepted);
                        break;
                    case TypePassFaillure.Fumble:
                        currentPass.CloseByFumble(looseInMeters);
                        this.MatchReplay.LastReplay.AddPassFailed((ulong)currentPass.PlayerID, PassFailed.FailureType.Failed);
                        break;
                    case TypePassFaillure.PassForced:
                        currentPass.DefaultClose();
                        this.MatchReplay.LastReplay.AddPassFailed((ulong)currentPass.PlayerID, PassFailed.FailureType.Forced);
                        break;
                    // A pass begun as forced that hits the ground is reported as forced, otherwise
                    // as failed.
                    case TypePassFaillure.TouchedFloor:
                        currentPass.DefaultClose();
                        if (currentPass.IsForced)
                            this.MatchReplay.LastReplay.AddPassFailed((ulong)currentPass.PlayerID, PassFailed.FailureType.Forced);
                        else
                            this.MatchReplay.LastReplay.AddPassFailed((ulong)currentPass.PlayerID, PassFailed.FailureType.Failed);
                        break;

                    default:
                        currentPass.DefaultClose();
                        this.MatchReplay.LastReplay.AddPassFailed((ulong)currentPass.PlayerID, PassFailed.FailureType.Failed);
                        break;
                }
            }
        }

        /// <summary>
        /// A player start a handoff
        /// </summary>
        /// <param name="player">Player</param>
        public void BeginHandOff(Player player)
        {
        }

        /// <summary>
        /// A player start a reception
        /// </summary>
        /// <param name="receiver">Player</param>
        public void BeginReception(Player receiver)
        {
            if (IsFuturSimulationNotRunning)
            {
                // Links the reception to the closed pass's thrower and yardage; with no closed
                // pass, ClosedPass is null and reading its members throws.
                StatisticListOpened.Add(new ReceptionStatistic(receiver, GetStartingDeep(receiver), ClosedPass.PlayerID, ClosedPass.ProgressionInMeters, this._match.GameTime.TotalElapsedInSecond));
            }
        }

        /// <summary>
        /// The end of a reception of a player
        /// </summary>
        /// <param name="receiver">Player who is receiving</param>
        public void EndReception(Player receiver)
        {
            // Read once, because closing the reception removes it from the opened list.
            var previousReceptionStatistic = CurrentReception;

            // A null receiver or no open reception does nothing, which lets callers pass
            // CurrentReceiver as is.
            if (IsFuturSimulationNotRunning == true && previousReceptionStatistic != null && receiver != null)
            {
                float receptionProgression = ComputeProgression(receiver, previousReceptionStatistic.YStartingDeepInMeters);
                sbyte receptionProgressionInYards = (sbyte)Math.Round(Tools.MeterToYard(receptionProgression));

                this.MatchReplay.LastReplay.AddReception(receiver.Id, receptionProgressionInYards);
                previousReceptionStatistic.Close(receptionProgression);

                // Yards gained after the catch are added to the closed pass.
                ClosedPass.AddReceiverProgression(receptionProgression);
            }
        }

        /// <summary>
        /// Attach a tackle failure of sender by targeting player to game statistic
        /// </summary>
        /// <param name="tackler">Player who tackle</param>
        /// <param name="target">Player who is targeting</param>
        public void AddTackleFailure(Player tackler, Player target, Resolution tackleResType)
        {
            if (IsFuturSimulationNotRunning)
            {
                // A failed tackle is a one-shot event, flagged as failed.
                var statisticTackle = new TackleStatistic(tackler, target.Id, true, false, this._match.GameTime.TotalElapsedInSecond, tackleResType);
                StatisticListOpened.Add(statisticTackle);
                statisticTackle.Close();
            }
        }

        /// <summary>
        /// Attach a tackle success of sender by targeting player to game statistic
        /// </summary>
        /// <param name="tackler">Player who tackle</param>
        /// <param name="target">Player who is targeting</param>
        /// <param name="isFumble">State of ball</param>
        public void BeginTackleSucess(Player tackler, Player target, bool isFumble, Resolution tackleResType)
        {
            if (IsFuturSimulationNotRunning)
            {
                // A successful tackle stays open until EndTackleSucess is called for the same
                // target.
                var statisticTackle = new TackleStatistic(tackler, target.Id, false, isFumble, this._match.GameTime.TotalElapsedInSecond, tackleResType);
                StatisticListOpened.Add(statisticTackle);
            }
        }

        public void EndTackleSucess(Player target)
        {
            // Picks the open tackle aimed at this target, since several tackles can be open at
            // once.
            var tackleStatistic = this.CurrentTackles.FirstOrDefault(stat => stat.IdTarget == target.Id);
            if (IsFuturSimulationNotRunning == true && tackleStatistic != null && !tackleStatistic.IsFailed)
            {
                float progression;
                Point3D position = target.BodyData.Position;
                // Progression is measured from the scrimmage line in the target's direction,
                // negative behind it.
                progression = (float)((position.Y - this._match.GamePosition.Y) * this._match.Teams[target.TeamIndex].Direction.Y);

                // Open kickoff or punt returns by the target end here first, each checking that it
                // belongs to him.
                this.EndKickOffReturn(tackleStatistic.Tackler, target);
                this.EndPuntReturn(tackleStatistic.Tackler, target);

                // A plain tackle ends the target's rush or reception; a tackle causing a fumble
                // logs a forced fumble instead.
                if (!tackleStatistic.IsFumble)
                {
                    this.EndRush(this.CurrentRusher, false);
                    this.EndReception(this.CurrentReceiver);
                }
                else
                {
                    this.AddFumbleForced(tackleStatistic.Tackler);
                }

                // A quarterback tackled with the ball behind the line also counts as a sack.
                if (target.Job.type == Player_Type.QB && target.BodyData.IsBallCarrier && progression < 0)
                    this.BeginSack(tackleStatistic.Tackler, target);

                sbyte tackleProgressionInYards = (sbyte)Math.Round(Tools.MeterToYard(progression));
                // When the tackler's team is the attacking side, the sign is flipped, for example
                // +4 yards becomes −4.
                if (this._match.GetAttackIndex() == tackleStatistic.TeamIndex)
                    tackleProgressionInYards = (sbyte)-tackleProgressionInYards;

                var pass = this.MatchReplay.LastReplay.Actions.GetContainer().FirstOrDefault(action => action.Type == ReplayActionType.Pass) as Pass;
                var reception = this.MatchReplay.LastReplay.Actions.GetContainer().FirstOrDefault(action => action.Type == ReplayActionType.Reception) as Reception;
                // If the play has pass and reception actions, the tackle yards are set to their
                // sum: a pass of 8 plus a reception of 5 gives 13, replacing a measured 12.
                if (pass != null && reception != null && pass.ProgressionInYard + reception.ProgressionInYard != tackleProgressionInYards)
                    tackleProgressionInYards = (sbyte)(pass.ProgressionInYard + reception.ProgressionInYard);

                this.MatchReplay.LastReplay.AddTackle(tackleStatistic.Tackler.Id, target.Id, tackleProgressionInYards);

                // An interception return by the tackled player ends here, before the tackle itself
                // closes.
                this.EndInterception(target);
                tackleStatistic.Close();
            }
        }

        public void TryAddMatchPlayed(Player player, bool isStarter)
        {
            // Each player gets this at most once per match, tracked by id until Release.
            if (IsFuturSimulationNotRunning && !_matchPlayedPlayerIds.Contains(player.Id))
            {
                MatchPlayed stat = new MatchPlayed(player, isStarter, this._match.GameTime.TotalElapsedInSecond);
                StatisticListOpened.Add(stat);
                stat.Close();
                _matchPlayedPlayerIds.Add(player.Id);
            }
        }

        /// <summary>
        /// Saves keyframes of player
        /// <param name="data">Player body data</param>
        /// <param name="match">Match</param>
        /// </summary>
        public void AddPlayerKeyframe(PlayerBodyFSMData data, Match match)
        {
            if (IsFuturSimulationNotRunning)
            {
                int teamIndex = data.Player.TeamIndex;

                // Match duration is refreshed with every player keyframe.
                MatchReplay.DurationInSeconds = match.GameTime.ElapsedGameTimeInSecond;

                ulong tackledId = 0;
                // The tackle target is preferred over the block target, and 0 is used when neither
                // exists.
                if (data.Player.LogicData.TackleTarget != null)
                    tackledId = data.Player.LogicData.TackleTarget.Id;
                else if (data.Player.LogicData.BlockTarget != null)
                    tackledId = data.Player.LogicData.BlockTarget.Id;

                // State, direction, look-at and player type are stored as single bytes.
                MatchReplay.LastReplay.AddPlayerKeyframe(teamIndex, data.Player.Id, new PlayerKeyFrame((float)data.Position.X, (float)data.Position.Y),
                    new ReplayFrameInfo((byte)data.CurrentStateID, (byte)data.DirectionEnum, (byte)data.LookAtEnum, (byte)data.Player.Job.type, tackledId));
            }
        }

        /// <summary>
        /// Saves keyframes of ball
        /// </summary>
        /// <param name="data">Ball data</param>
        /// <param name="match">Match</param>
        public void AddBallKeyframe(BallData data, Simulation.Match match)
        {
            if (IsFuturSimulationNotRunning)
            {
                Player carrierPlayer = data.Player;
                ulong carrierId = 0;
                // 0 as carrier id marks a loose ball.
                if (carrierPlayer != null)
                    carrierId = carrierPlayer.Id;

                MatchReplay.LastReplay.AddBallKeyframe(new BallKeyFrame((float)data.Position.X, (float)data.Position.Y, (float)data.Position.Z, carrierId));
            }
        }

        /// <summary>
        /// Adds a game replay to the replay the action arrow states current situation of game
        /// </summary>
        /// <param name="startTimeInSeconds">Action time in replay</param>
        /// <param name="currentQuarter">Current quarter</param>
        /// <param name="currentDown">Current down</param>
        public MatchReplay AddGameReplay(float startTimeInSeconds, int currentQuarter, int currentDown, float yardToCover)
        {
            if (IsFuturSimulationNotRunning)
            {
                // Yards to cover are stored as a whole unsigned number, for example −9.6 becomes
                // 10.
                byte yardsToCover = (byte)Math.Round(Math.Abs(yardToCover));

                Team team = null;
                // Team 0 is chosen when the ball's Y has the same sign as team 0's direction,
                // otherwise team 1; that team's name labels the field side.
                if (this._match.Teams[0].Direction.Y * this._match.GamePosition.Y > 0)
                    team = this._match.Teams[0];
                else
                    team = this._match.Teams[1];

                // The first three characters of the name are used; a name shorter than three
                // characters makes Substring throw.
                string location = team.TeamName.Substring(0, 3);
                // The yard line is 50 minus the distance from midfield, for example Y = −32.4
                // gives 18.
                int yard = (int)Math.Round((50d - Math.Abs(_match.GamePosition.Y)));

                this.MatchReplay.AddGameReplay(startTimeInSeconds, currentQuarter, currentDown, yardsToCover, location, (byte)yard);

                // The new game replay goes into this logger's MatchReplay, and the caller gets a
                // separate empty replay carrying only the header fields.
                return new MatchReplay()
                {
                    StepInSeconds = _match.GameTime.GameStepInSecond,
                    TeamID0 = _match.Teams[0].ID,
                    TeamID1 = _match.Teams[1].ID,
                    TeamName0 = _match.Teams[0].TeamName,
                    TeamName1 = _match.Teams[1].TeamName
                };
            }

            // Null signals that nothing was recorded because the future simulation is running.
            return null;
        }

        /// <summary>
        /// Adds a foul to the last game replay
        /// </summary>
        /// <param name="type"></param>
        /// <param name="penaltyDistance"></param>
        public void AddFoul(Enums.Foul type, double penaltyDistance)
        {
            // The foul type is cast by number, and the penalty distance is truncated to an sbyte;
            // there is no future-simulation check.
            this.MatchReplay.LastReplay.AddFoul((Fault.FoulType)type, (sbyte)penaltyDistance);
        }

        /// <summary>
        /// Visits a team and all the player bodies to add to a tumble
        /// </summary>
        /// <param name="team">Team</param>
        public void Visit(Team team)
        {
            // The team is registered in the last play before its players, and each body then calls
            // back into Visit(PlayerBodyFSMData).
            this.AddTeam(team);

            foreach (var data in team.PlayerBodyDatas)
            {
                data.Accept(this);
            }
        }

        /// <summary>
        /// Visits a ball to add ball replay
        /// </summary>
        /// <param name="data">Data</param>
        public void Visit(BallData data)
        {
            this.AddBallKeyframe(data, this._match);

            // The snap frame is set once per play: the first ball keyframe in the Snap state while
            // the index is still −1.
            if (data.CurrentStateID == (int)BallFSM.StateID.Snap && this.MatchReplay.LastReplay.SnapFrameIndex == -1)
            {
                this.MatchReplay.LastReplay.SnapFrameIndex = this.MatchReplay.LastReplay.BallLastKeyIndex;
            }
        }

        /// <summary>
        /// Visits a player logic
        /// </summary>
        /// <param name="data"></param>
        public void Visit(PlayerLogicFSMData data)
        {
            // Player logic data is never recorded; visiting it always throws.
            throw new Exception("Can't visit Player Logic");
        }

        /// <summary>
        /// Visits a player body to add player replay
        /// </summary>
        /// <param name="data"></param>
        public void Visit(PlayerBodyFSMData data)
        {
            this.AddPlayerKeyframe(data, this._match);
        }

        public void AddTeam(Team team)
        {
            this.MatchReplay.LastReplay.AddTeam(team.Index);
        }

        /// <summary>
        /// Numbering starts at 1, so the default value 0 matches no named member and falls to the
        /// default case of EndPassFaillure.
        /// </summary>
        public enum TypePassFaillure
        {
            Interception = 1,
            Fumble,
            PassForced,
            TouchedFloor
        }

        public SqlStatReplay SaveDataToDB(SqlHandler sqlHandler)
        {
            ReplayCompressor replayCompressor = new ReplayCompressor();

            // The replay is compressed before it is serialised, and the resulting bytes are what
            // gets stored.
            replayCompressor.CompressMatchReplay(this.MatchReplay);

            StatusInfo status = new StatusInfo();

            SqlTableStatReplay statReplayTable = new SqlTableStatReplay(sqlHandler);
            SqlStatReplay statReplay = new SqlStatReplay();
            statReplay.Data = this.MatchReplay.ToByteArray();
            if (!statReplayTable.Insert(statReplay))
            {
                // An id of 0 tells Release that the insert failed, which leads to one retry and
                // then an exception.
                statReplay.Id = 0;
            }

            return statReplay;
        }
    }
}
