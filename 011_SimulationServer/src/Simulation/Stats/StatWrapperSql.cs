/*
 * Writes a simulated match's statistics to the database as a tree: one match row, its quarters and
 * their games, its teams and their players, and each player's actions. InsertMatchStat creates the
 * match row on a connection it opens itself and returns the row's id. The save methods work on a
 * handler passed in by the caller. A full save inserts every node of the formatter, while a
 * partial save inserts only nodes marked New and looks up already-saved parents by their keys.
 * Both write games before actions, because each action stores its game's id, found through
 * _statGameDic by the formatter's game index.
 */
using System;
using System.Collections.Generic;

namespace SimulationServer.Simulation.Stats
{
    public class StatWrapperSql
    {
        /// <summary>
        /// Maps a formatter GameIndex to its inserted game row, so each action can store that row's
        /// database id. It is reset at the start of every full save and kept across partial saves.
        /// </summary>
        private Dictionary<int, Server.Sql.Object.SqlStatGame> _statGameDic;

        /// <summary>
        /// Creates the match row with the two team ids on a handler it opens and closes itself,
        /// separate from any handler the save methods use. Returns the object's Id when the insert
        /// reports success and 0 otherwise, so 0 means no row was created.
        /// </summary>
        public ulong InsertMatchStat(ulong idTeamLocal, ulong idTeamVisitor)
        {
            Server.Sql.SqlHandler sqlHandler = SimulationServer.ServerConfig.ServerConfiguration.NewSqlHandler();
            sqlHandler.OpenConnection();

            Server.Sql.Table.SqlTableStatMatch sqlTableStatMatch = new Server.Sql.Table.SqlTableStatMatch(sqlHandler);

            Server.Sql.Object.SqlStatMatch sqlStatMatch = new Server.Sql.Object.SqlStatMatch(idTeamLocal, idTeamVisitor);

            bool executeState = sqlTableStatMatch.Insert(sqlStatMatch);

            sqlHandler.TerminateConnection();

            return executeState ? sqlStatMatch.Id : 0;
        }

        /// <summary>
        /// Flags the shared SqlAccess as busy while the partial save runs. The flag is set back to
        /// false when SavePartialMatchStat returns or throws. The
        /// sqlStatMatch argument is not used here.
        /// </summary>
        public bool PartialSaveMatchStat(MatchStatisticFormater matchStatisticFormater, Server.Sql.Object.SqlStatMatch sqlStatMatch, Server.Sql.SqlHandler sqlHandler)
        {
            // Kept across partial saves, so an action can resolve a game inserted during an
            // earlier call as well as this one.
            if (_statGameDic == null)
                _statGameDic = new Dictionary<int, Server.Sql.Object.SqlStatGame>();
            // Starts true, so false is returned only when SavePartialMatchStat itself reports a
            // failure.
            bool executeState = true;
            Server.Sql.SqlAccess.Instance.IsDBUsed = true;
            try
            {
                // The match id comes from the formatter's MatchID, not from the sqlStatMatch
                // argument.
                executeState = SavePartialMatchStat(matchStatisticFormater.MatchID, matchStatisticFormater, sqlHandler);
            }
            finally
            {
                Server.Sql.SqlAccess.Instance.IsDBUsed = false;
            }
            return executeState;
        }

        /// <summary>
        /// Full save: updates the match row, then inserts the whole statistic tree on the caller's
        /// handler. On any failure it rolls back the handler's transaction, so a transaction must
        /// already be open on it. This method never commits.
        /// </summary>
        public bool SaveMatchStat(MatchStatisticFormater matchStatisticFormater, Server.Sql.Object.SqlStatMatch sqlStatMatch, Server.Sql.SqlHandler sqlHandler)
        {
            // Reset on every full save because the insert loop adds each game with Dictionary.Add,
            // which throws ArgumentException if a GameIndex from an earlier save is still present.
            _statGameDic = new Dictionary<int, Server.Sql.Object.SqlStatGame>();
            // The match row is updated first. If that fails, the tree is not written at all, and
            // the rollback below still runs.
            bool executeState = Server.Sql.SqlQuery.Update<Server.Sql.Table.SqlTableStatMatch>(sqlStatMatch, sqlHandler).Status;

            if (executeState == true)
            {
                executeState = SaveMatchStat(matchStatisticFormater.MatchID, matchStatisticFormater, sqlHandler);
            }

            // Covers a failed update as well as any failed insert in the tree, so rows inserted
            // before the failing step are rolled back with it.
            if (executeState == false)
                sqlHandler.RollbackTransaction();

            return executeState;
        }

        /// <summary>
        /// Deletes every stored statistic row below the match, then writes the tree again from
        /// scratch on the same handler.
        /// </summary>
        private bool SaveLastMatchStat(ulong idStatMatch, MatchStatisticFormater matchStatisticFormater, Server.Sql.SqlHandler sqlHandler)
        {
            CleanStatDB(idStatMatch, sqlHandler);

            return SaveMatchStat(idStatMatch, matchStatisticFormater, sqlHandler);
        }


        /// <summary>
        /// Deletes the stored tree under one match, children before parents. The order is: the
        /// games of each quarter, then the quarters; then, for each team, the actions of each
        /// player, then that team's players; and finally the teams. The match row itself is left in
        /// place. Each parent list is selected before its rows are deleted, since the child filters
        /// need the parent ids.
        /// </summary>
        public void CleanStatDB(ulong idStatMatch, Server.Sql.SqlHandler sqlHandler)
        {
            // Quarters are read only to get their ids for the game deletes that follow.
            List<Server.Sql.Object.SqlStatQuarter> listStatQuarter = Server.Sql.SqlQuery.Select<Server.Sql.Table.SqlTableStatQuarter, Server.Sql.Object.SqlDictionaryStatQuarter>(new Server.Sql.Filter.SqlFilterStatQuarter() { IdStatMatch = idStatMatch }, sqlHandler).DataList;
            foreach (Server.Sql.Object.SqlStatQuarter sqlStatQuarter in listStatQuarter)
                Server.Sql.SqlQuery.Delete<Server.Sql.Table.SqlTableStatGame>(new Server.Sql.Filter.SqlFilterStatGame() { IdStatQuarter = (uint)sqlStatQuarter.Id }, sqlHandler);

            Server.Sql.SqlQuery.Delete<Server.Sql.Table.SqlTableStatQuarter>(new Server.Sql.Filter.SqlFilterStatQuarter() { IdStatMatch = idStatMatch }, sqlHandler);

            List<Server.Sql.Object.SqlStatTeam> listStatTeam = Server.Sql.SqlQuery.Select<Server.Sql.Table.SqlTableStatTeam, Server.Sql.Object.SqlDictionaryStatTeam>(new Server.Sql.Filter.SqlFilterStatTeam() { IdStatMatch = idStatMatch }, sqlHandler).DataList;

            foreach (Server.Sql.Object.SqlStatTeam sqlStatTeam in listStatTeam)
            {
                List<Server.Sql.Object.SqlStatPlayer> listStatPlayer = Server.Sql.SqlQuery.Select<Server.Sql.Table.SqlTableStatPlayer, Server.Sql.Object.SqlDictionaryStatPlayer>(new Server.Sql.Filter.SqlFilterStatPlayer() { IdStatTeam = sqlStatTeam.Id }, sqlHandler).DataList;
                foreach (Server.Sql.Object.SqlStatPlayer sqlStatPlayer in listStatPlayer)
                {
                    Server.Sql.SqlQuery.Delete<Server.Sql.Table.SqlTableStatAction>(new Server.Sql.Filter.SqlFilterStatAction() { IdStatPlayer = sqlStatPlayer.Id }, sqlHandler);
                }
                // A team's players are removed only after all of their actions are gone.
                Server.Sql.SqlQuery.Delete<Server.Sql.Table.SqlTableStatPlayer>(new Server.Sql.Filter.SqlFilterStatPlayer() { IdStatTeam = (uint)sqlStatTeam.Id }, sqlHandler);
            }

            // Teams go last, once no player row refers to them.
            Server.Sql.SqlQuery.Delete<Server.Sql.Table.SqlTableStatTeam>(new Server.Sql.Filter.SqlFilterStatTeam() { IdStatMatch = idStatMatch }, sqlHandler);
        }


        /// <summary>
        /// Inserts the full tree under idStatMatch and returns false at the first failed insert.
        /// Rows already written are left in place for the caller to roll back. All quarters and
        /// games are written before any team, so every action can find its game in _statGameDic. An
        /// action whose Gameindex was never inserted makes that lookup throw KeyNotFoundException.
        /// Actions are gathered and written in one batch at the end.
        /// </summary>
        private bool SaveMatchStat(ulong idStatMatch, MatchStatisticFormater matchStatisticFormater, Server.Sql.SqlHandler sqlHandler)
        {
            Server.Sql.Object.SqlDictionaryStatQuarter sqlDictionaryStatQuarter = new Server.Sql.Object.SqlDictionaryStatQuarter();
            Server.Sql.Object.SqlDictionaryStatGame sqlDictionaryStatGame = new Server.Sql.Object.SqlDictionaryStatGame();
            Server.Sql.Object.SqlDictionaryStatTeam sqlDictionaryStatTeam = new Server.Sql.Object.SqlDictionaryStatTeam();
            Server.Sql.Object.SqlDictionaryStatPlayer sqlDictionaryStatPlayer = new Server.Sql.Object.SqlDictionaryStatPlayer();
            Server.Sql.Object.SqlDictionaryStatAction sqlDictionaryStatAction = new Server.Sql.Object.SqlDictionaryStatAction();


            foreach (QuarterStatisticFormater quarterStatisticFormater in matchStatisticFormater.QuarterStat.Values)
            {
                Server.Sql.Object.SqlStatQuarter sqlStatQuarter = new Server.Sql.Object.SqlStatQuarter(idStatMatch, (byte)(quarterStatisticFormater.QuarterIndex));

                // The quarter row is written before its games because each game is created with
                // the quarter's Id.
                if (Server.Sql.SqlQuery.Insert<Server.Sql.Table.SqlTableStatQuarter>(sqlStatQuarter, sqlHandler).Status == false)
                    return false;

                foreach (GameStatisticFormater gameStatisticFormater in quarterStatisticFormater.GameStat.Values)
                {
                    Server.Sql.Object.SqlStatGame sqlStatGame = new Server.Sql.Object.SqlStatGame(sqlStatQuarter.Id);
                    sqlStatGame.IdGameLocal = gameStatisticFormater.IdGameLocal;
                    sqlStatGame.IdGameVisitor = gameStatisticFormater.IdGameVisitor;
                    sqlStatGame.ProgressionLocal = gameStatisticFormater.ProgressionLocal;
                    sqlStatGame.ProgressionVisitor = gameStatisticFormater.ProgressionVisitor;

                    if (Server.Sql.SqlQuery.Insert<Server.Sql.Table.SqlTableStatGame>(sqlStatGame, sqlHandler).Status == false)
                        return false;
                    // GameIndex must be unique across the whole match, not only within a quarter;
                    // a repeat from another quarter makes Add throw.
                    _statGameDic.Add(gameStatisticFormater.GameIndex, sqlStatGame);
                }
            }

            foreach (TeamStatisticFormater teamStatisticFormater in matchStatisticFormater.TeamStat.Values)
            {
                // The team row goes in first so that its Id can be given to each of its players.
                Server.Sql.Object.SqlStatTeam sqlStatTeam = new Server.Sql.Object.SqlStatTeam(idStatMatch, (ulong)teamStatisticFormater.TeamID, (ulong)teamStatisticFormater.OpponentID);

                if (Server.Sql.SqlQuery.Insert<Server.Sql.Table.SqlTableStatTeam>(sqlStatTeam, sqlHandler).Status == false)
                    return false;

                foreach (PlayerStatisticFormater playerStatisticFormater in teamStatisticFormater.PlayerStat.Values)
                {
                    Server.Sql.Object.SqlStatPlayer sqlStatPlayer = new Server.Sql.Object.SqlStatPlayer(sqlStatTeam.Id, (ulong)playerStatisticFormater.PlayerID);

                    if (Server.Sql.SqlQuery.Insert<Server.Sql.Table.SqlTableStatPlayer>(sqlStatPlayer, sqlHandler).Status == false)
                        return false;

                    foreach (PlayerStat playerStat in playerStatisticFormater.StatList)
                    {
                        // The game id comes from the row recorded above for this action's game
                        // index.
                        Server.Sql.Object.SqlStatAction sqlStatAction = new Server.Sql.Object.SqlStatAction(sqlStatPlayer.Id, (ulong)playerStat.Type, playerStat.Value, _statGameDic[playerStat.Gameindex].Id, playerStat.Second);

                        // Sets Id to the number of actions already collected, so the actions get
                        // 0, 1, 2 and so on, with one distinct value for each action in the batch.
                        sqlStatAction.Id = (ulong)sqlDictionaryStatAction.Data.Count;
                        sqlDictionaryStatAction.Add(sqlStatAction);
                    }
                }
            }

            // One insert writes every collected action. If it fails, the quarters, games, teams
            // and players written above are not removed here.
            if (Server.Sql.SqlQuery.Insert<Server.Sql.Table.SqlTableStatAction, Server.Sql.Object.SqlStatAction>(sqlDictionaryStatAction, sqlHandler).Status == false)
                return false;


            return true;
        }


        /// <summary>
        /// Inserts only the nodes marked New and clears the mark once each insert succeeds.
        /// Existing quarters, teams and players are looked up by their natural keys to get parent
        /// ids. A failure part way through leaves earlier quarter, game, team and player marks
        /// cleared; action marks are cleared only once the batch of actions is written.
        /// </summary>
        private bool SavePartialMatchStat(ulong idStatMatch, MatchStatisticFormater matchStatisticFormater, Server.Sql.SqlHandler sqlHandler)
        {
            Server.Sql.Object.SqlDictionaryStatQuarter sqlDictionaryStatQuarter = new Server.Sql.Object.SqlDictionaryStatQuarter();
            Server.Sql.Object.SqlDictionaryStatGame sqlDictionaryStatGame = new Server.Sql.Object.SqlDictionaryStatGame();
            Server.Sql.Object.SqlDictionaryStatTeam sqlDictionaryStatTeam = new Server.Sql.Object.SqlDictionaryStatTeam();
            Server.Sql.Object.SqlDictionaryStatPlayer sqlDictionaryStatPlayer = new Server.Sql.Object.SqlDictionaryStatPlayer();
            Server.Sql.Object.SqlDictionaryStatAction sqlDictionaryStatAction = new Server.Sql.Object.SqlDictionaryStatAction();

            Server.Sql.Object.SqlStatQuarter sqlStatQuarter;
            Server.Sql.Object.SqlStatGame sqlStatGame;
            Server.Sql.Object.SqlStatTeam sqlStatTeam;
            Server.Sql.Object.SqlStatPlayer sqlStatPlayer;
            Server.Sql.Object.SqlStatAction sqlStatAction;
            // Holds the actions queued in this call, so that their New mark can be cleared once
            // the batch insert succeeds.
            List<PlayerStat> newPlayerStats = new List<PlayerStat>();


            foreach (QuarterStatisticFormater quarterStatisticFormater in matchStatisticFormater.QuarterStat.Values)
            {
                // An existing quarter still has to be fetched, because new games under it need its
                // Id.
                if (quarterStatisticFormater.New)
                {
                    sqlStatQuarter = new Server.Sql.Object.SqlStatQuarter(idStatMatch, (byte)(quarterStatisticFormater.QuarterIndex));
                    if (Server.Sql.SqlQuery.Insert<Server.Sql.Table.SqlTableStatQuarter>(sqlStatQuarter, sqlHandler).Status == false)
                        return false;
                    quarterStatisticFormater.New = false;
                }
                else
                {
                    // Finds the saved quarter by match id and quarter index.
                    sqlStatQuarter = Server.Sql.SqlQuery.SelectUnique<Server.Sql.Object.SqlStatQuarter, Server.Sql.Table.SqlTableStatQuarter>(new Server.Sql.Filter.SqlFilterStatQuarter { IdStatMatch = idStatMatch, IndexInMatch = (byte)(quarterStatisticFormater.QuarterIndex) }, sqlHandler);
                }

                foreach (GameStatisticFormater gameStatisticFormater in quarterStatisticFormater.GameStat.Values)
                {
                    // Games that are not new are skipped; they were added to _statGameDic by an
                    // earlier save.
                    if (gameStatisticFormater.New)
                    {
                        sqlStatGame = new Server.Sql.Object.SqlStatGame(sqlStatQuarter.Id);
                        sqlStatGame.IdGameLocal = gameStatisticFormater.IdGameLocal;
                        sqlStatGame.IdGameVisitor = gameStatisticFormater.IdGameVisitor;
                        sqlStatGame.ProgressionLocal = gameStatisticFormater.ProgressionLocal;
                        sqlStatGame.ProgressionVisitor = gameStatisticFormater.ProgressionVisitor;

                        if (Server.Sql.SqlQuery.Insert<Server.Sql.Table.SqlTableStatGame>(sqlStatGame, sqlHandler).Status == false)
                            return false;

                        gameStatisticFormater.New = false;
                        // Uses the indexer rather than Add, so an index already present is
                        // replaced instead of throwing.
                        _statGameDic[gameStatisticFormater.GameIndex] = sqlStatGame;
                    }

                }
            }

            foreach (TeamStatisticFormater teamStatisticFormater in matchStatisticFormater.TeamStat.Values)
            {
                // An existing team is fetched by match, team and opponent ids, so new players
                // under it get the right team Id.
                if (teamStatisticFormater.New)
                {
                    sqlStatTeam = new Server.Sql.Object.SqlStatTeam(idStatMatch, (ulong)teamStatisticFormater.TeamID, (ulong)teamStatisticFormater.OpponentID);

                    if (Server.Sql.SqlQuery.Insert<Server.Sql.Table.SqlTableStatTeam>(sqlStatTeam, sqlHandler).Status == false)
                        return false;

                    teamStatisticFormater.New = false;
                }
                else
                {
                    sqlStatTeam = Server.Sql.SqlQuery.SelectUnique<Server.Sql.Object.SqlStatTeam, Server.Sql.Table.SqlTableStatTeam>(new Server.Sql.Filter.SqlFilterStatTeam { IdStatMatch = idStatMatch, IdTeam = (ulong)teamStatisticFormater.TeamID, IdTeamOpponent = (ulong)teamStatisticFormater.OpponentID }, sqlHandler);
                }

                foreach (PlayerStatisticFormater playerStatisticFormater in teamStatisticFormater.PlayerStat.Values)
                {
                    if (playerStatisticFormater.New)
                    {
                        sqlStatPlayer = new Server.Sql.Object.SqlStatPlayer(sqlStatTeam.Id, (ulong)playerStatisticFormater.PlayerID);

                        if (Server.Sql.SqlQuery.Insert<Server.Sql.Table.SqlTableStatPlayer>(sqlStatPlayer, sqlHandler).Status == false)
                            return false;
                        playerStatisticFormater.New = false;
                    }
                    else
                    {
                        // Players are matched by their team row's Id and the player id.
                        sqlStatPlayer = Server.Sql.SqlQuery.SelectUnique<Server.Sql.Object.SqlStatPlayer, Server.Sql.Table.SqlTableStatPlayer>(new Server.Sql.Filter.SqlFilterStatPlayer { IdStatTeam = sqlStatTeam.Id, IdPlayer = (ulong)playerStatisticFormater.PlayerID }, sqlHandler);
                    }

                    foreach (PlayerStat playerStat in playerStatisticFormater.StatList)
                    {
                        // Only actions not yet written are queued; older actions under the same
                        // player are skipped.
                        if (playerStat.New)
                        {
                            // Throws KeyNotFoundException if the action's game is in neither this
                            // call nor an earlier partial save since the last full save reset the
                            // dictionary.
                            sqlStatAction = new Server.Sql.Object.SqlStatAction(sqlStatPlayer.Id, (ulong)playerStat.Type, playerStat.Value, _statGameDic[playerStat.Gameindex].Id, playerStat.Second);

                            sqlStatAction.Id = (ulong)sqlDictionaryStatAction.Data.Count;
                            sqlDictionaryStatAction.Add(sqlStatAction);
                            // The mark is cleared only after the batch insert at the end succeeds,
                            // so a failed insert is retried on the next partial save.
                            newPlayerStats.Add(playerStat);
                        }
                       
                    }
                }
            }

            if (Server.Sql.SqlQuery.Insert<Server.Sql.Table.SqlTableStatAction, Server.Sql.Object.SqlStatAction>(sqlDictionaryStatAction, sqlHandler).Status == false)
                return false;

            // Reached only after the batch succeeded, so the actions queued in this call are
            // marked saved together.
            foreach (PlayerStat savedStat in newPlayerStats)
                savedStat.New = false;

            return true;
        }

    }
}
