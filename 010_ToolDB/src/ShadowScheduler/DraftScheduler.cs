/*
 * Runs an automatic draft over the stored draft rounds of one world, season and league. Init loads
 * the teams, the rounds, every turn exchange and a pool of first-year players with no team, then
 * the caller loops: MoveNextRound takes the next round and applies any turn exchange, ProcessRound
 * picks a player for that round's team, and RoundCompleted and IsRoundCompleted gate the move to
 * the next round. A pick comes from the team's stored player choice, else from a stored player
 * type for the current turn, else from a search comparing the team's roster with the best pool
 * player of each type. UpdateDraftRounds saves the pick, shifts and deletes the stored choices for
 * that player, and removes the player from the pool. Init must run before MoveNextRound, and
 * MoveNextRound before ProcessRound, because _currentRound starts null.
 */
using Server.Sql;
using Server.Sql.Filter;
using Server.Sql.Object;
using Server.Sql.Table;
using System;
using System.Collections.Generic;
using System.Linq;
using Tool.Player;
using ToolDB.Tools;

namespace ShadowScheduler
{
    class DraftScheduler
    {
        uint _idWorld;
        ushort _season;
        Server.Sql.TypeLeague _typeLeague;
        /// <summary>
        /// Number of turns in the draft; multiplied by the team count it gives the Lap value for
        /// the round query in Init and the bound checked in MoveNextRound.
        /// </summary>
        ushort _toLap;

        /// <summary>
        /// TimeSpan avant que les IA choisissent un joueur apres que le manager humain a selectionner un joueur pour son equipe
        /// </summary>
        TimeSpan _managerLapTime;

        /// <summary>
        /// TimeSpan par default
        /// </summary>
        TimeSpan _autoLapTime;

        /// <summary>
        /// Set by RoundCompleted and InitRound, cleared by MoveNextRound, and read by
        /// IsRoundCompleted.
        /// </summary>
        bool _isLapEnd;

        SqlDictionary<SqlPlayer> _players;
        SqlDictionary<SqlTeam> _teams;
        SqlDictionary<SqlManager> _managers;
        SqlDictionary<SqlDraftRound> _draftRounds;
        SqlDictionary<SqlTurnExchange> _turnExchange;
        /// <summary>
        /// Draft pool built from the players loaded in Init; each pick is removed from it in
        /// UpdateDraftRounds, so later rounds look only at players not yet taken.
        /// </summary>
        PlayersAverage _playersAverageDraft;

        /// <summary>
        /// Current round
        /// </summary>
        SqlDraftRound _currentRound;

        /// <summary>
        /// Index du prochain tour a executer
        /// </summary>
        int _nextRoundIndex;

        public int LastLapNumber
        {
            get
            {
                // Needs two rounds taken so that a round exists before the current one. For
                // example, at index 3 the current round is list entry 2, and the result 2 is the
                // one-based position of entry 1.
                if (_nextRoundIndex < 2)
                    return 0;
                return _nextRoundIndex - 1;
            }
        }

        public ulong LastLapPlayerId
        {
            get
            {
                if (_nextRoundIndex < 2)
                    return 0;
                // Entry _nextRoundIndex - 2 is the round just before the current one, the same
                // round counted by LastLapNumber.
                return _draftRounds.DataList[_nextRoundIndex - 2].IdPlayer.Value;
            }
        }

        /// <summary>
        /// Constructeur du Draft en cours
        /// </summary>
        public DraftScheduler(uint idWorld, ushort season, Server.Sql.TypeLeague typeLeague, ushort toLap)
        {
            // Only stores the keys; no data is loaded until Init is called.
            _idWorld = idWorld;
            _season = season;
            _typeLeague = typeLeague;
            _toLap = toLap;
        }
        /// <summary>
        /// Initialiser les donnees de l'ordonnanceur
        /// </summary>
        /// <param name="sqlHandler"></param>
        public void Init(SqlHandler sqlHandler)
        {
            // Teams
            var filterTeam = new SqlFilterTeam() { IdWorld = _idWorld, League = _typeLeague };
            // The team count read from here is the number of laps per turn in every turn
            // calculation below.
            _teams = SqlQuery.Select<SqlTableTeam, SqlDictionaryTeam>(filterTeam, sqlHandler);

            // Rounds
            var filterDraftRound = new SqlFilterDraftRound()
                {
                    IdWorld = _idWorld,
                    Season = _season,
                    TypeLeague = _typeLeague,
                    Lap = (ushort)(_toLap * _teams.Data.Count),
                    IdPlayer = 0
                };
            // Rounds are queried with Lap set to turns times team count (3 turns and 10 teams give
            // 30) and IdPlayer 0. MoveNextRound walks the result in list order.
            _draftRounds = SqlQuery.Select<SqlTableDraftRound, SqlDictionaryDraftRound>(filterDraftRound, sqlHandler);

            // All turn exchanges, not filtered by world or season; CheckTurnExchange matches them
            // by team and turn.
            _turnExchange = SqlQuery.Select<SqlTableTurnExchange, SqlDictionaryTurnExchange>(new SqlFilter(), sqlHandler);

            _currentRound = null;
            _managerLapTime = new TimeSpan(0, 3, 0);
            _autoLapTime = new TimeSpan(0, 0, 11);
            _nextRoundIndex = 0;

            // Managers 
            var filterManager = new SqlFilterManager() { TypeManagerOr1 = TypeManager.ASSIST_ATT, TypeManagerOr2 = TypeManager.ASSIST_DEF };
            var filterPlayer = new SqlFilterPlayer()
            {
                League = _typeLeague,
                Year = 1,
                IdTeam = 0,
            };
            _managers = SqlQuery.Select<SqlTableManager, SqlDictionaryManager>(filterManager, sqlHandler);
            // The pool is the league's year-1 players with IdTeam 0.
            _players = SqlQuery.Select<SqlTablePlayer, SqlDictionaryPlayer>(filterPlayer, sqlHandler);
            _playersAverageDraft = new PlayersAverage(_players.DataList);
        }

        /// <summary>
        /// Liberer les elements interne a l'ordonnanceur
        /// </summary>
        public void Release()
        {
        }

        /// <summary>
        /// Indique est-ce qu'on peut executer les prochains tours
        /// </summary>
        /// <returns></returns>
        public bool IsRoundCompleted()
        {
            return _isLapEnd;
        }

        /// <summary>
        /// Valider le tour courrent
        /// </summary>
        public void RoundCompleted()
        {
            _isLapEnd = true;
        }

        /// <summary>
        /// Passer au prochain tour
        /// </summary>
        /// <returns></returns>
        public bool MoveNextRound()
        {
            // Returns false once every loaded round has been taken, or when the index passes turns
            // times team count. The state is left unchanged in that case.
            if (_nextRoundIndex >= _draftRounds.DataList.Count || _nextRoundIndex > _toLap * _teams.Data.Count)
            {
                return false;
            }

            _currentRound = _draftRounds.DataList[_nextRoundIndex++];
            // Applying the exchange before ProcessRound makes the pick go to the receiving team,
            // and that team is what UpdateDraftRounds writes.
            CheckTurnExchange();
            _isLapEnd = false;
            return true;
        }

        private void CheckTurnExchange()
        {
            // Turn number from a one-based lap: with 10 teams, laps 1 to 10 give turn 1 and lap 11
            // gives turn 2.
            int currentTurn = (_currentRound.Lap.Value - 1) / _teams.Data.Count() + 1;
            // The first exchange matching this team and turn replaces the team only on the
            // in-memory round. It reaches the database when the round is updated.
            var draft = _turnExchange.Data.Values.FirstOrDefault(item => item.IdTeamSource == _currentRound.IdTeam && item.Turn == currentTurn);
            if (draft != null)
                _currentRound.IdTeam = (uint?)draft.IdTeamExchange;
        }

        /// <summary>
        /// Get une valeur du joueur, estime en fonction de ses capacites
        /// </summary>
        /// <param name="player"></param>
        /// <returns></returns>
        private int GetPlayerValue(SqlPlayer player)
        {
            // Averages the seven shared physical skills with the three mental ones, takes 75
            // percent of that, adds fame divided by 140, and truncates to an int.
            double value = 0;
            value += player.Intelligence.Value;
            value += player.Discipline.Value;
            value += player.Moral.Value;

            value += player.Playmaker.Value;
            value += player.Strenght.Value;
            value += player.Speed.Value;
            value += player.Acceleration.Value;
            value += player.Agility.Value;
            value += player.Jumping.Value;
            value += player.Stamina.Value;

            // Types before K are graded on arm, hand and foot: 10 shared skills plus
            // 3 makes 13. Kickers are graded on kick instead: 10 plus 1 makes 11.
            if (player.IdPlayerType < Player_Type.K)
            {
                value += player.Arm.Value;
                value += player.Hand.Value;
                value += player.Foot.Value;
                value /= 13;
            }
            else
            {
                value += player.Kick.Value;
                value /= 11;
            }

            // Worked case: a non-kicker with all 13 skills at 80 averages 80, which becomes 60
            // here. With fame 700 it gains 5, for a value of 65.
            value *= 0.75;

            value += (player.Fame.Value / 140d);
            return (int)value;
        }
        /// <summary>
        /// Value of player2 minus value of player1, so as a Comparison it sorts the higher-valued
        /// player first.
        /// </summary>
        private int CompareSqlPlayerValue(SqlPlayer player1, SqlPlayer player2)
        {
            return GetPlayerValue(player2) - GetPlayerValue(player1);
        }


        /// <summary>
        /// Initialiser manuelement un tour
        /// </summary>
        public void InitRound()
        {
            // Same effect as RoundCompleted: the caller may move to the next round without
            // processing this one.
            _isLapEnd = true;
        }

        /// <summary>
        /// Classer les personnes suivant les playbook
        /// </summary>
        /// <returns></returns>
        private static List<Player_Type> PlayerTypeOrder(uint? idTeam, SqlHandler sqlHandler)
        {
            // Builds a team's type priority list from its attack playbook's PassRun value and its
            // coach type. This list decides which shortfall wins in ProcessRound.
            List<Player_Type> order = new List<Player_Type>();

            var sqlTeam = SqlQuery.SelectUnique<SqlTeam, SqlTableTeam>(new SqlFilterTeam() { Id = idTeam }, sqlHandler);
            var sqlGamePlanLight = SqlQuery.SelectUnique<SqlGamePlanLight, SqlTableGamePlanLight>(new SqlFilterGamePlanLight()
            {
                IdTeam = (uint)sqlTeam.Id,
                TypePlaybook = sqlTeam.TypePlaybookAtt
            }, sqlHandler);

            List<Player_Type> list1;
            List<Player_Type> list2;
            // Below 48 uses the first list pair, above 52 the second, and 48 through 52 the third.
            // Every list holds 11 types.
            if (sqlGamePlanLight.PassRun < 48)
            {
                list1 = new List<Player_Type>() { Player_Type.QB, Player_Type.HB, Player_Type.G, Player_Type.T, Player_Type.C, Player_Type.TE, Player_Type.WR, Player_Type.G, Player_Type.T, Player_Type.FB, Player_Type.WR };
                list2 = new List<Player_Type>() { Player_Type.DE, Player_Type.MLB, Player_Type.CB, Player_Type.DT, Player_Type.OLB, Player_Type.FS, Player_Type.SS, Player_Type.DE, Player_Type.CB, Player_Type.DT, Player_Type.OLB };
            }
            else if (sqlGamePlanLight.PassRun > 52)
            {
                list1 = new List<Player_Type>() { Player_Type.QB, Player_Type.WR, Player_Type.T, Player_Type.G, Player_Type.C, Player_Type.TE, Player_Type.WR, Player_Type.HB, Player_Type.T, Player_Type.G, Player_Type.FB };
                list2 = new List<Player_Type>() { Player_Type.CB, Player_Type.SS, Player_Type.OLB, Player_Type.DT, Player_Type.FS, Player_Type.MLB, Player_Type.DE, Player_Type.CB, Player_Type.OLB, Player_Type.DT, Player_Type.DE };
            }
            else
            {
                list1 = new List<Player_Type>() { Player_Type.QB, Player_Type.WR, Player_Type.HB, Player_Type.T, Player_Type.G, Player_Type.C, Player_Type.TE, Player_Type.WR, Player_Type.G, Player_Type.T, Player_Type.FB };
                list2 = new List<Player_Type>() { Player_Type.MLB, Player_Type.CB, Player_Type.DE, Player_Type.DT, Player_Type.OLB, Player_Type.FS, Player_Type.SS, Player_Type.CB, Player_Type.DE, Player_Type.DT, Player_Type.OLB };
            }
            // QB is list1[0] in all three pairs, so it is added once here and nIndex1 starts at 1
            // to skip it.
            order.Add(Player_Type.QB);
            int nIndex1 = 1;
            int nIndex2 = 0;
            // Offense adds two offensive types for each defensive one, Offense_Defense alternates
            // starting with offense, Defense_Offense alternates starting with defense, and Defense
            // adds two defensive types for each offensive one. Any other coach type gives only QB,
            // kicker and punter.
            switch (sqlTeam.TypeCoach)
            {
                case TypeCoach.Offense:
                    // With 10 offensive and 11 defensive types left, five passes add 10 offensive
                    // and 5 defensive types, then six passes add the remaining defensive ones.
                    // Each of the four coach types yields QB, 21 more types, K and P, 24 entries
                    // in all.
                    while (nIndex1 < list1.Count || nIndex2 < list2.Count)
                    {
                        if (nIndex1 < list1.Count) order.Add(list1[nIndex1++]);
                        if (nIndex1 < list1.Count) order.Add(list1[nIndex1++]);
                        if (nIndex2 < list2.Count) order.Add(list2[nIndex2++]);
                    };
                    break;
                case TypeCoach.Offense_Defense:
                    while (nIndex1 < list1.Count || nIndex2 < list2.Count)
                    {
                        if (nIndex1 < list1.Count) order.Add(list1[nIndex1++]);
                        if (nIndex2 < list2.Count) order.Add(list2[nIndex2++]);
                    };
                    break;
                case TypeCoach.Defense_Offense:
                    while (nIndex1 < list1.Count || nIndex2 < list2.Count)
                    {
                        if (nIndex2 < list2.Count) order.Add(list2[nIndex2++]);
                        if (nIndex1 < list1.Count) order.Add(list1[nIndex1++]);
                    };
                    break;
                case TypeCoach.Defense:
                    while (nIndex1 < list1.Count || nIndex2 < list2.Count)
                    {
                        if (nIndex2 < list2.Count) order.Add(list2[nIndex2++]);
                        if (nIndex2 < list2.Count) order.Add(list2[nIndex2++]);
                        if (nIndex1 < list1.Count) order.Add(list1[nIndex1++]);
                    };
                    break;
            }
            // K and P always close the list, including for coach types that match no case.
            order.Add(Player_Type.K);
            order.Add(Player_Type.P);
            return order;
        }

        /// <summary>
        /// Ordonnancer le prochain tour
        /// </summary>
        /// <param name="sqlHandler"></param>
        /// <returns></returns>
        public bool ProcessRound(SqlHandler sqlHandler)
        {
            // Attendre une selection manuelle avant de lancer la selection automatique
            var filterInfoDraftTeamPlayer = new SqlFilterInfoDraftTeamPlayer() { IdTeam = _currentRound.IdTeam };
            // A stored player choice for this team takes priority and is used without any check
            // against the pool.
            var sqlInfoDraftTeamPlayer = SqlQuery.SelectUnique<SqlInfoDraftTeamPlayer, SqlTableInfoDraftTeamPlayer>(filterInfoDraftTeamPlayer, sqlHandler);
            if (sqlInfoDraftTeamPlayer != null)
            {
                _currentRound.IdPlayer = sqlInfoDraftTeamPlayer.IdPlayer;
            }
            else
            {
                // Same turn formula as CheckTurnExchange, narrowed to a byte, to find the type the
                // team stored for this turn.
                byte order = (byte)((_currentRound.Lap.Value - 1) / _teams.Data.Count() + 1);
                var filterInfoDraftTeamPlayerType = new SqlFilterInfoDraftTeamPlayerType()
                {
                    IdTeam = _currentRound.IdTeam,
                    Order = order,
                };
                var sqlInfoDraftTeamPlayerType = SqlQuery.SelectUnique<SqlInfoDraftTeamPlayerType, SqlTableInfoDraftTeamPlayerType>(filterInfoDraftTeamPlayerType, sqlHandler);
                // Null when no type is stored for this turn, or when the pool has no best player
                // of that type; both cases fall through to the search.
                var average = sqlInfoDraftTeamPlayerType != null ? _playersAverageDraft.GetBestPlayer(sqlInfoDraftTeamPlayerType.TypePlayer.Value) : null;
                if (average != null)
                {
                    // Soit la selection type pour un joueur indique
                    _currentRound.IdPlayer = average.sqlPlayer.Id;
                }
                else
                {
                    // Soit un joueur du typePlayer que j'ai le moins d'efficacite
                    var filterPlayer = new SqlFilterPlayer()
                    {
                        IdTeam = _currentRound.IdTeam,
                    };
                    // The team's current roster, compared type by type with the pool.
                    var players = SqlQuery.Select<SqlTablePlayer, SqlDictionaryPlayer>(filterPlayer, sqlHandler);
                    var playerAverageTeam = new PlayersAverage(players.DataList);
                    SqlPlayer playerDraft = null;
                    // Starting at 1000 lets the first difference below it become the fallback
                    // pick.
                    float min = 1000;

                    // Three candidates are tracked: a type below its starter quantity, a type
                    // below its total quantity, and the type with the smallest difference. At the
                    // end the first non-null one wins, in that order.
                    SqlPlayer playerDraftTitulaire = null;
                    SqlPlayer playerDraftPackage = null;
                    int? playerDraftTitulaireIndex = null;
                    int? playerDraftPackageIndex = null;

                    List<Player_Type> order2 = PlayerTypeOrder(_currentRound.IdTeam, sqlHandler);
                    Player_Type nFirstType = Player_Type.QB;
                    // Lap divided by the team count uses whole numbers, so from about the fifth
                    // turn onward the search goes up to P. Before that it stops at
                    // SS, which keeps the special-team types out of the early turns.
                    Player_Type nLastType = ((_currentRound.Lap / _teams.Data.Count) >= 5) ? Player_Type.P : Player_Type.SS;
                    for (Player_Type type = nFirstType; type <= nLastType; ++type)
                    {
                        var bestForTypePlayer = _playersAverageDraft.GetBestPlayer(type);
                        var myBestForTypePlayer = playerAverageTeam.GetBestPlayer(type);
                        var myListOfType = playerAverageTeam.GetPlayers(type);
                        if (bestForTypePlayer != null)
                        {
                            // The team's best average minus the pool's best average, with 0 used
                            // when the team has none of this type. A negative value means the pool
                            // player is better.
                            var diff = (myBestForTypePlayer != null ? myBestForTypePlayer.average : 0) - bestForTypePlayer.average;
                            // A type below its starter quantity replaces the earlier candidate
                            // only if it sits earlier in order2. FindIndex gives -1 for a type not
                            // listed there, which ranks ahead of every listed type.
                            if (myListOfType.Count < ToolPlayer.TitularQuantities[(byte)type])
                            {
                                if (playerDraftTitulaireIndex != null)
                                    if (order2.FindIndex(t => t == type) >= playerDraftTitulaireIndex) continue;
                                playerDraftTitulaireIndex = order2.FindIndex(t => t == type);
                                playerDraftTitulaire = bestForTypePlayer.sqlPlayer;
                            }
                            else if (myListOfType.Count < ToolPlayer.TypeQuantities[(byte)type] && type <= Player_Type.SS)
                            {
                                if (playerDraftPackageIndex != null)
                                    if (order2.FindIndex(t => t == type) >= playerDraftPackageIndex) continue;
                                playerDraftPackageIndex = order2.FindIndex(t => t == type);
                                playerDraftPackage = bestForTypePlayer.sqlPlayer;
                            }
                            else if (diff < min)
                            {
                                min = diff;
                                playerDraft = bestForTypePlayer.sqlPlayer;
                            }
                        }
                    }

                    _currentRound.IdPlayer = playerDraftTitulaire != null ? playerDraftTitulaire.Id : playerDraftPackage != null ? playerDraftPackage.Id : playerDraft.Id;
                }
            }

            // The result of ProcessRound is whether every write in UpdateDraftRounds succeeded.
            return UpdateDraftRounds(_currentRound, sqlHandler);
        }


        private bool UpdateDraftRounds(SqlDraftRound sqlDraftRound, SqlHandler sqlHandler)
        {
            // Carries the picked player's id and the round's team, so the player update assigns
            // the player to that team.
            var player = new SqlPlayer((ulong)sqlDraftRound.IdPlayer) { IdTeam = sqlDraftRound.IdTeam };
            var filter = new SqlFilterInfoDraftTeamPlayer()
            {
                IdPlayer = sqlDraftRound.IdPlayer
            };

            // Mettre a jour le joueur
            if (!SqlQuery.Update<SqlTablePlayer>(player, sqlHandler).Status)
                return false;

            // Mettre a jour le round
            if (!SqlQuery.Update<SqlTableDraftRound>(sqlDraftRound, sqlHandler).Status)
                return false;

            // Every team that had queued the picked player: in each team's list, the entries that
            // come after that player lose one from Order to close the gap.
            var selected = SqlQuery.Select<SqlTableInfoDraftTeamPlayer, SqlDictionaryInfoDraftTeamPlayer>(filter, sqlHandler);
            foreach (var draft in selected.DataList)
            {
                var filterTeam = new SqlFilterInfoDraftTeamPlayer()
                {
                    IdTeam = draft.IdTeam
                };
                var list = SqlQuery.Select<SqlTableInfoDraftTeamPlayer, SqlDictionaryInfoDraftTeamPlayer>(filterTeam, sqlHandler);
                bool find = false;
                foreach (var info in list.DataList)
                {
                    if (find)
                    {
                        --info.Order;
                        if (SqlQuery.Update<SqlTableInfoDraftTeamPlayer>(info, sqlHandler).Status)
                            continue;
                        return false;
                    }

                    if (info.IdPlayer == draft.IdPlayer)
                    {
                        find = true;
                    }
                }
            }

            // Deletes the queued entries for the picked player in every team, which is done only
            // after the shifts above.
            if (!SqlQuery.Delete<SqlTableInfoDraftTeamPlayer>(filter, sqlHandler).Status)
                return false;

            // Removing the player from the pool keeps later automatic picks from choosing them
            // again.
            _playersAverageDraft.RemovePlayer(player.Id);
            return true;
        }
    }
}
