/*
 * Runs the daily training step of a league simulation against the database. ProcessTraining reads
 * each team's queued training rows in order and sends each one to a handler chosen by its
 * TypeTraining. Each handler either changes player values and records result rows, or writes
 * match-modifier rows. Players are picked through InitPlayerToTrain or GameTraining's own query,
 * and ProcessPlayerInjury rolls a possible injury at most once per player per run. Changed
 * players, result rows and knowledge rows build up in dictionaries shared by all handlers and are
 * written only after every queued row has run. New trainings for teams with IdOwner 0 are drawn
 * before the old rows are cleared, because the draw reads those rows to avoid repeats.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

using Server.Sql;
using Server.Sql.Filter;
using Server.Sql.FullObject;
using Server.Sql.Join;
using Server.Sql.Object;
using Server.Sql.Table;

namespace ToolDB.Tools
{
    /// <summary>
    /// Keeps no state of its own: every dictionary, counter and Random that must last across
    /// sessions is created in ProcessTraining and handed to the private helpers as a parameter.
    /// </summary>
    public class ToolTraining
    {

        /// <summary>
        /// Seeds the training queue for teams with IdOwner 0 in one world and league. Returns false
        /// if reading teams, managers or old trainings fails, if clearing fails, or if the insert
        /// reports a failed status.
        /// </summary>
        public static bool GenerateFirstTraining(ulong idWorld, TypeLeague typeLeague, SqlHandler sqlHandler)
        {
            // Generation has to come before ClearTableTraining. GenerateUnmanagedTeamTrainings
            // reads the existing rows to skip repeats, and after a clear it would find none.
            SqlDictionaryTraining trainings = GenerateUnmanagedTeamTrainings(idWorld, typeLeague, sqlHandler);
            if (trainings == null || !ClearTableTraining(idWorld, typeLeague, sqlHandler))
            {
                return false;
            }
            // The new rows already carry ids assigned by GenerateUnmanagedTeamTrainings, counting
            // up from 110.
            return SqlQuery.Insert<SqlTableTraining, SqlTraining>(trainings, sqlHandler).Status;
        }

        /// <summary>
        /// Applies one day of training to a world and league, then replaces the queue of teams with
        /// IdOwner 0. It returns false at the first failed query or handler. Rows that handlers
        /// have already written by then, such as injuries and match modifiers, are not undone here.
        /// Player, result and knowledge changes are written only at the end, after every queued row
        /// has run.
        /// </summary>
        public static bool ProcessTraining(TypeDay day, ulong idWorld, TypeLeague typeLeague, SqlHandler sqlHandler)
        {
            SqlFilterTraining filter = new SqlFilterTraining();
            filter.IdWorld = idWorld;
            filter.TypeLeague = typeLeague;
            // The loop below treats consecutive rows with the same IdTeam as one team's block, so
            // the order in which this select returns rows decides where per-team state resets.
            SqlDictionaryTraining oldTrainings = SqlQuery.Select<SqlTableTraining, SqlDictionaryTraining>(filter, sqlHandler);

            // The formation, assistant, HC and GM tables are loaded whole and used only as
            // lookups. They form the chain from a game's formation to its expected assistant, HC
            // and GM bonus types when game-fit bonuses are computed.
            SqlDictionaryFormation formations = SqlQuery.Select<SqlTableFormation, SqlDictionaryFormation>(sqlHandler);
            SqlDictionaryBonusAssitant bonusAssitants = SqlQuery.Select<SqlTableBonusAssitant, SqlDictionaryBonusAssitant>(sqlHandler);
            SqlDictionaryBonusHC bonusHCs = SqlQuery.Select<SqlTableBonusHC, SqlDictionaryBonusHC>(sqlHandler);
            SqlDictionaryBonusGM bonusGMs = SqlQuery.Select<SqlTableBonusGM, SqlDictionaryBonusGM>(sqlHandler);
            if (!oldTrainings.StatusInfoValue.Status || !formations.StatusInfoValue.Status || !bonusAssitants.StatusInfoValue.Status
                || !bonusHCs.StatusInfoValue.Status || !bonusGMs.StatusInfoValue.Status)
            {
                return false;
            }

            // trainingResult and trainingGameResult gather new rows. Their ids are simply their
            // position in the dictionary when they are added.
            SqlDictionaryTrainingResult trainingResult = new SqlDictionaryTrainingResult();
            SqlDictionaryTrainingGameResult trainingGameResult = new SqlDictionaryTrainingGameResult();
            // playerGameKnowledge holds knowledge rows created in this run, which are inserted
            // later. playerGameKnowledgeUpdate holds rows that already existed in the database,
            // which are updated one by one later.
            SqlDictionaryPlayerGameKnowledge playerGameKnowledge = new SqlDictionaryPlayerGameKnowledge();
            SqlDictionaryPlayerGameKnowledge playerGameKnowledgeUpdate = new SqlDictionaryPlayerGameKnowledge();

            // Every player touched in this run, by training or by an injury, is kept here as one
            // shared object. Later sessions read the same instance, so gains stack within the run
            // and are saved with a single update at the end.
            SqlDictionary<SqlPlayerAllFieldJoin> playerTrain = new SqlDictionary<SqlPlayerAllFieldJoin>();
            // Maps player id to whether the player dropped out today. It lets ProcessPlayerInjury
            // roll each player only once, however many sessions include that player.
            Dictionary<ulong, bool> injuredPlayers = new Dictionary<ulong, bool>();

            SqlTraining oldTraining = null;
            uint currentIdTeam = 0;
            FormationBonus oldBonus = null, curBonus = null;
            // Index into iterationSamePlayerTrainingDamage. It grows while consecutive rows repeat
            // the same session and is capped at 3.
            int iterationMaxSamePlayerTraining = 0;
            // Scales the conditions passed to handlers. A first session counts in full (100), and
            // each repeat in a row counts less: 80, then 50, then 20 for the fourth and every
            // later repeat.
            int[] iterationSamePlayerTrainingDamage = new int[] { 100, 80, 50, 20 };
            Random rand = Tool.Rand.GetNewRandom();
            // Passed as the boost flag. When true, UpgradeCharacteristic adds a third on top of
            // each stat gain.
            bool bonusManager = false;

            // <!-- Delete and update info tables ------------ //

            if (!ClearTableTrainingResult(idWorld, typeLeague, sqlHandler))
            {
                return false;
            }

            // All four result and modifier tables for this world and league are emptied before any
            // handler writes, so the rows found in them afterwards come only from this run.
            if (!ClearTableTrainingGameResult(idWorld, typeLeague, sqlHandler))
            {
                return false;
            }

            if (!ClearTableInfoTeamMatchModifier(idWorld, typeLeague, sqlHandler))
            {
                return false;
            }

            if (!ClearTableInfoPlayerMatchModifier(idWorld, typeLeague, sqlHandler))
            {
                return false;
            }

            // Only purchases of type eTrainingAuto in this world count. The per-team check below
            // looks for one bought by the team owner's character.
            SqlDictionaryPurchase purchases = SqlQuery.Select<SqlTablePurchase, SqlDictionaryPurchase>(new SqlFilterPurchase()
            {
                IdWorld = idWorld,
                TypePurchase = TypePurchase.eTrainingAuto
            }, sqlHandler);

            if (!purchases.StatusInfoValue.Status)
            {
                return false;
            }

            // !-- Delete and update info tables ------------ //

            // <!-- Bonus generation week ------------ //

            int bonusGeneration;
            // bonusGeneration becomes the efficiency that EvalInfluence divides by 100. For a
            // non-PRO player on Thursday, 220 gives a factor of 2.2, while Saturday or Sunday
            // gives 0.4.
            switch (day)
            {
                case TypeDay.Monday:
                case TypeDay.Tuesday:
                case TypeDay.Wednesday:
                    bonusGeneration = 100;
                    break;
                case TypeDay.Thursday:
                case TypeDay.Friday:
                    bonusGeneration = 220;
                    break;
                // Any TypeDay other than Monday through Friday falls here and gets the lowest
                // rate.
                default:
                    bonusGeneration = 40;
                    break;
            }

            // !-- Bonus generation week ------------ //

            SqlFilterTeam filterTeam = new SqlFilterTeam();
            // The team filter sets no fields, so this loads teams from every world. The loop
            // indexes it by IdTeam, and its status is checked only once a training row is reached.
            SqlDictionaryTeam teams = SqlQuery.Select<SqlTableTeam, SqlDictionaryTeam>(filterTeam, sqlHandler);
            // Each row first refreshes team state when IdTeam changes, then updates the repeat
            // counter, then computes any game bonus, and finally runs its handler.
            foreach (SqlTraining training in oldTrainings.DataList)
            {
                if (currentIdTeam != training.IdTeam
                    || training.IdTeam == null)
                {
                    // Starting with currentIdTeam at 0 makes the first row always enter this
                    // block. The counter and previous-row reference reset so that repeats never
                    // carry over from one team to the next.
                    currentIdTeam = (uint)training.IdTeam;
                    oldTraining = null;
                    iterationMaxSamePlayerTraining = 0;

                    // <!-- Bonus acquisition ------------ //

                    if (!teams.StatusInfoValue.Status)
                    {
                        return false;
                    }

                    // A team with IdOwner 0 never gets the manager boost. Otherwise the boost
                    // depends on whether any eTrainingAuto purchase belongs to the owner's
                    // character.
                    if (teams.Data[currentIdTeam].IdOwner == 0)
                    {
                        bonusManager = false;
                    }
                    else
                    {
                        bonusManager = purchases.DataList.FirstOrDefault(purchase => purchase.IdCharacter == teams.Data[currentIdTeam].IdOwner) == null ? false : true;
                    }

                    // This replaces the typeLeague argument with the current team's league. It
                    // drives the league factors in the handlers, and after the loop it is also the
                    // league used to generate and clear the training queue.
                    typeLeague = (TypeLeague)teams.Data[currentIdTeam].League;

                    // ATTACK games compare against the team's plain bonus columns and DEFENSE games
                    // against the Def columns. That is why two sets are kept.
                    oldBonus = new FormationBonus()
                    {
                        BonusAssist = (TypeBonusAssitant)teams.Data[currentIdTeam].IdTypeBonusAssitant,
                        BonusHC = (TypeBonusHC)teams.Data[currentIdTeam].IdTypeBonusHC,
                        BonusGM = (TypeBonusGM)teams.Data[currentIdTeam].IdTypeBonusGM,
                    };

                    curBonus = new FormationBonus()
                    {
                        BonusAssist = (TypeBonusAssitant)teams.Data[currentIdTeam].IdTypeBonusAssitantDef,
                        BonusHC = (TypeBonusHC)teams.Data[currentIdTeam].IdTypeBonusHCDef,
                        BonusGM = (TypeBonusGM)teams.Data[currentIdTeam].IdTypeBonusGMDef,
                    };

                    // !-- Bonus acquisition ------------ //
                    
                }

                // A session counts as a repeat only when the row right before it, for the same
                // team, matches on type, player, game and both groups. Any different row in
                // between resets the counter to 0.
                if (oldTraining != null
                    && training.TypeTraining == oldTraining.TypeTraining
                    && training.IdPlayer == oldTraining.IdPlayer
                    && training.IdGame == oldTraining.IdGame
                    && training.TypePlayerGroup1 == oldTraining.TypePlayerGroup1
                    && training.TypePlayerGroup2 == oldTraining.TypePlayerGroup2)
                {
                    // For example, four identical rows in a row give indexes 0, 1, 2, 3, so
                    // conditions of 100, 80, 50, 20. A fifth identical row stays at index 3.
                    iterationMaxSamePlayerTraining = Math.Min(3, iterationMaxSamePlayerTraining + 1);
                }
                else
                {
                    iterationMaxSamePlayerTraining = 0;
                }

                int bonus = 0;
                // This range test depends on the three GAME_FIT members being declared next to
                // each other in TypeTraining. Every other type keeps bonus at 0.
                if (training.TypeTraining >= TypeTraining.OFFENSIVE_GAME_FIT
                    && training.TypeTraining <= TypeTraining.SPECIAL_TEAM_GAME_FIT)
                {
                    SqlFilterFullGame filterGame = new SqlFilterFullGame();
                    filterGame.Id = training.IdGame;
                    // When no game matches IdGame, the bonus stays 0 and the game-fit handler
                    // still runs with the base efficiency.
                    SqlFullGame game = SqlQuery.SelectUnique<SqlFullGame, SqlJoinGame>(filterGame, sqlHandler);
                    if (game != null)
                    {
                        bonus = 0;
                        // The formation's assistant type is mapped to an HC type through the
                        // assistant table, and that HC type to a GM type through the HC table. A
                        // missing key or a null Value in any step stops the run with an exception.
                        TypeBonusAssitant assitant = formations.Data[game.IdFormation].TypeBonusAssitant.Value;
                        TypeBonusHC hc = (TypeBonusHC)bonusAssitants.Data[(ulong)assitant].IdTypeBonusHC.Value;
                        TypeBonusGM gm = (TypeBonusGM)bonusHCs.Data[(ulong)hc].IdTypeBonusGM.Value;
                        // Matches add 15, 10 and 5, so the bonus is at most 30. Neutral games,
                        // which are neither ATTACK nor DEFENSE, add nothing.
                        if (game.TypeGameGeneral == TypeGameGeneral.ATTACK)
                        {
                            if (oldBonus.BonusAssist == assitant)
                            {
                                bonus += 15;
                            }

                            if (oldBonus.BonusHC == hc)
                            {
                                bonus += 10;
                            }

                            if (oldBonus.BonusGM == gm)
                            {
                                bonus += 5;
                            }
                        }
                        else if (game.TypeGameGeneral == TypeGameGeneral.DEFENSE)
                        {
                            if (curBonus.BonusAssist == assitant)
                            {
                                bonus += 15;
                            }

                            if (curBonus.BonusHC == hc)
                            {
                                bonus += 10;
                            }

                            if (curBonus.BonusGM == gm)
                            {
                                bonus += 5;
                            }
                        }
                    }
                }

                bool trainingResultIsOK = true;
                // A TypeTraining not listed here runs no handler and leaves trainingResultIsOK
                // true, so the row is skipped and the loop continues.
                switch (training.TypeTraining)
                {
                    case TypeTraining.TEAM_PLAY:
                        // TEAM_PLAY runs the same session twice in a row with identical inputs.
                        // The second pass gets the players cached in playerTrain, so its gains
                        // build on the first pass. It does not roll injuries again, because
                        // injuredPlayers already holds those players.
                        trainingResultIsOK = TeamPlayTraining(playerTrain, day, trainingResult, training, iterationSamePlayerTrainingDamage[iterationMaxSamePlayerTraining], bonusGeneration, bonusManager, typeLeague, injuredPlayers, rand, sqlHandler);
                        if (!trainingResultIsOK)
                        {
                            break;
                        }
                        else
                        {
                            trainingResultIsOK = TeamPlayTraining(playerTrain, day, trainingResult, training, iterationSamePlayerTrainingDamage[iterationMaxSamePlayerTraining], bonusGeneration, bonusManager, typeLeague, injuredPlayers, rand, sqlHandler);
                            break;
                        }

                    case TypeTraining.ARM_TECHNIC:
                        trainingResultIsOK = ArmTechnicTraining(playerTrain, day, trainingResult, training, iterationSamePlayerTrainingDamage[iterationMaxSamePlayerTraining], bonusGeneration, bonusManager, typeLeague, injuredPlayers, rand, sqlHandler);
                        break;

                    case TypeTraining.HAND_TECHNIC:
                        trainingResultIsOK = HandTechnicTraining(playerTrain, day, trainingResult, training, iterationSamePlayerTrainingDamage[iterationMaxSamePlayerTraining], bonusGeneration, bonusManager, typeLeague, injuredPlayers, rand, sqlHandler);
                        break;

                    case TypeTraining.FOOT_TECHNIC:
                        trainingResultIsOK = FootTechnicTraining(playerTrain, day, trainingResult, training, iterationSamePlayerTrainingDamage[iterationMaxSamePlayerTraining], bonusGeneration, bonusManager, typeLeague, injuredPlayers, rand, sqlHandler);
                        break;

                    case TypeTraining.KICK_TECHNIC:
                        trainingResultIsOK = KickTechnicTraining(playerTrain, day, trainingResult, training, iterationSamePlayerTrainingDamage[iterationMaxSamePlayerTraining], bonusGeneration, bonusManager, typeLeague, injuredPlayers, rand, sqlHandler);
                        break;

                    case TypeTraining.PROGRESSION:
                        trainingResultIsOK = ProgressionTraining(playerTrain, day, trainingResult, training, iterationSamePlayerTrainingDamage[iterationMaxSamePlayerTraining], bonusGeneration, bonusManager, typeLeague, injuredPlayers, rand, sqlHandler);
                        break;

                    case TypeTraining.RECOVERY:
                        // Recovery, Stamina and Challenge take neither the result dictionary nor
                        // the manager boost. They write match-modifier rows or only select
                        // players.
                        trainingResultIsOK = RecoveryTraining(playerTrain, day, training, iterationSamePlayerTrainingDamage[iterationMaxSamePlayerTraining], bonusGeneration, typeLeague, injuredPlayers, rand, sqlHandler);
                        break;
                    case TypeTraining.STAMINA:
                        trainingResultIsOK = StaminaTraining(playerTrain, day, training, iterationSamePlayerTrainingDamage[iterationMaxSamePlayerTraining], bonusGeneration, typeLeague, injuredPlayers, rand, sqlHandler);
                        break;

                    case TypeTraining.CHALLENGE:
                        trainingResultIsOK = ChallengeTraining(playerTrain, day, training, iterationSamePlayerTrainingDamage[iterationMaxSamePlayerTraining], bonusGeneration, typeLeague, injuredPlayers, rand, sqlHandler);
                        break;

                    case TypeTraining.OFFENSIVE_PLAYER_ANALYSIS:
                        // Player-level modifier rows pair the team with training.IdPlayer.
                        // Offensive and defensive variants of a session write the same
                        // TypeMatchModifier.
                        trainingResultIsOK = MatchModifierTraining((uint)training.IdTeam, (ulong)training.IdPlayer, TypeMatchModifier.PLAYBOOK_MALUS, sqlHandler);
                        break;

                    case TypeTraining.DEFENSIVE_PLAYER_ANALYSIS:
                        trainingResultIsOK = MatchModifierTraining((uint)training.IdTeam, (ulong)training.IdPlayer, TypeMatchModifier.PLAYBOOK_MALUS, sqlHandler);
                        break;

                    case TypeTraining.SCRIMMAGE_OFFENSE:
                        // The three scrimmage types each insert one team-level modifier row tied
                        // to training.IdGame.
                        trainingResultIsOK = MatchModifierGameTraining(training, TypeMatchModifier.GAME_BONUS, sqlHandler);
                        break;

                    case TypeTraining.SCRIMMAGE_DEFENSE:
                        trainingResultIsOK = MatchModifierGameTraining(training, TypeMatchModifier.GAME_BONUS, sqlHandler);
                        break;

                    case TypeTraining.SCRIMMAGE_SPECIAL_TEAM:
                        trainingResultIsOK = MatchModifierGameTraining(training, TypeMatchModifier.GAME_BONUS, sqlHandler);
                        break;

                    case TypeTraining.OFFENSIVE_GAME_FIT:
                        // The game-fit efficiency adds the formation bonus to the day rate. On
                        // Thursday, with all three types matching, that gives 220 + 30 = 250.
                        trainingResultIsOK = GameTraining(playerTrain, day, trainingGameResult, playerGameKnowledge, playerGameKnowledgeUpdate, training, iterationSamePlayerTrainingDamage[iterationMaxSamePlayerTraining], bonusGeneration + bonus, typeLeague, injuredPlayers, rand, sqlHandler);
                        break;

                    case TypeTraining.DEFENSIVE_GAME_FIT:
                        trainingResultIsOK = GameTraining(playerTrain, day, trainingGameResult, playerGameKnowledge, playerGameKnowledgeUpdate, training, iterationSamePlayerTrainingDamage[iterationMaxSamePlayerTraining], bonusGeneration + bonus, typeLeague, injuredPlayers, rand, sqlHandler);
                        break;

                    case TypeTraining.SPECIAL_TEAM_GAME_FIT:
                        trainingResultIsOK = GameTraining(playerTrain, day, trainingGameResult, playerGameKnowledge, playerGameKnowledgeUpdate, training, iterationSamePlayerTrainingDamage[iterationMaxSamePlayerTraining], bonusGeneration + bonus, typeLeague, injuredPlayers, rand, sqlHandler);
                        break;

                    case TypeTraining.OFFENSIVE_PLAYER_FIT:
                        trainingResultIsOK = MatchModifierTraining((uint)training.IdTeam, (ulong)training.IdPlayer, TypeMatchModifier.PLAYBOOK_BONUS, sqlHandler);
                        break;

                    case TypeTraining.DEFENSIVE_PLAYER_FIT:
                        trainingResultIsOK = MatchModifierTraining((uint)training.IdTeam, (ulong)training.IdPlayer, TypeMatchModifier.PLAYBOOK_BONUS, sqlHandler);
                        break;

                    case TypeTraining.ADVISE_OFFENSIVE_PLAYER:
                        trainingResultIsOK = MatchModifierTraining((uint)training.IdTeam, (ulong)training.IdPlayer, TypeMatchModifier.CHARACTERISTICS, sqlHandler);
                        break;

                    case TypeTraining.ADVISE_DEFENSIVE_PLAYER:
                        trainingResultIsOK = MatchModifierTraining((uint)training.IdTeam, (ulong)training.IdPlayer, TypeMatchModifier.CHARACTERISTICS, sqlHandler);
                        break;

                    case TypeTraining.CHOOSE_OFFENSIVE_LEADER:
                        trainingResultIsOK = MatchModifierTraining((uint)training.IdTeam, (ulong)training.IdPlayer, TypeMatchModifier.LEADER, sqlHandler);
                        break;

                    case TypeTraining.CHOOSE_DEFENSIVE_LEADER:
                        trainingResultIsOK = MatchModifierTraining((uint)training.IdTeam, (ulong)training.IdPlayer, TypeMatchModifier.LEADER, sqlHandler);
                        break;
                }

                // A false result from any handler ends the run. At that point none of the
                // collected player, result or knowledge rows have been written.
                if (!trainingResultIsOK)
                {
                    return false;
                }

                // Stored only after the handler succeeds, so the next row compares its repeat
                // against this one.
                oldTraining = training;
            }

            // typeLeague here is the value last set inside the loop, which may differ from the
            // argument when teams in the queue belong to another league.
            SqlDictionaryTraining newTraining = GenerateUnmanagedTeamTrainings(idWorld, typeLeague, sqlHandler);
            if (newTraining == null || !ClearTableTraining(idWorld, typeLeague, sqlHandler))
            {
                return false;
            }
            // Writes happen in order: the new queue, training results, game results, new knowledge
            // rows, knowledge updates, and finally players. A failure stops the chain, and later
            // tables are left unwritten.
            if (!SqlQuery.Insert<SqlTableTraining, SqlTraining>(newTraining, sqlHandler).Status)
            {
                return false;
            }

            if (!SqlQuery.Insert<SqlTableTrainingResult, SqlTrainingResult>(trainingResult, sqlHandler).Status)
            {
                return false;
            }

            if (!SqlQuery.Insert<SqlTableTrainingGameResult, SqlTrainingGameResult>(trainingGameResult, sqlHandler).Status)
            {
                return false;
            }

            if (!SqlQuery.Insert<SqlTablePlayerGameKnowledge, SqlPlayerGameKnowledge>(playerGameKnowledge, sqlHandler).Status)
            {
                return false;
            }

            SqlPlayerGameKnowledge updateKnowledge;
            // Each update is sent as a fresh object holding only Id and Knowledge, so no other
            // field of the loaded row goes into the update.
            foreach (SqlPlayerGameKnowledge sqlGameKnowledge in playerGameKnowledgeUpdate.DataList)
            {
                updateKnowledge = new SqlPlayerGameKnowledge(sqlGameKnowledge.Id, (float)sqlGameKnowledge.Knowledge);
                if (!SqlQuery.Update<SqlTablePlayerGameKnowledge>(updateKnowledge, sqlHandler).Status)
                {
                    return false;
                }
            }

            // This must run after every session, because it nulls fields such as Work_Ethic and
            // the _Base values that handlers read for later players in the same run.
            foreach (SqlPlayerAllField sqlPlayer in playerTrain.DataList)
            {
                PreparePlayerUpdate(sqlPlayer);
            }

            // Every player in playerTrain is written in one update call, carrying the values
            // raised by training and any lowered Resistance.
            if (!SqlQuery.Update<SqlTablePlayerAllFieldJoin, SqlPlayerAllFieldJoin>(playerTrain, sqlHandler).Status)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Nulls identity, contract, personality, injury and suspension fields and most _Base and
        /// _Potential values. The fields left set are the ones training and injuries change, such
        /// as Coordination, Arm, Strenght, Stamina and Resistance. Strenght_Base is not among the
        /// nulled fields.
        /// </summary>
        private static void PreparePlayerUpdate(SqlPlayerAllField sqlPlayer)
        {
            sqlPlayer.Surname = null;
            sqlPlayer.Name = null;
            sqlPlayer.IdWorld = null;
            sqlPlayer.IdTeam = null;
            sqlPlayer.IdPlayerType = null;
            sqlPlayer.Titular = null;
            sqlPlayer.IdTeamHighSchool = null;
            sqlPlayer.IdTeamUniversity = null;
            sqlPlayer.Signed = null;
            sqlPlayer.Number = null;
            sqlPlayer.Year = null;
            sqlPlayer.Height = null;
            sqlPlayer.Weight = null;
            sqlPlayer.Moral = null;
            sqlPlayer.Playmaker = null;
            sqlPlayer.Work_Ethic = null;
            sqlPlayer.Life_Style = null;
            sqlPlayer.Fame = null;
            sqlPlayer.Loyalty = null;
            sqlPlayer.Affinity = null;
            sqlPlayer.AffinityOld = null;
            sqlPlayer.RefuseToPlay = null;
            sqlPlayer.WeekInjury = null;
            sqlPlayer.WeekSuspension = null;
            sqlPlayer.Strenght_Potential = null;
            sqlPlayer.Speed_Base = null;
            sqlPlayer.Speed_Potential = null;
            sqlPlayer.Acceleration_Base = null;
            sqlPlayer.Acceleration_Potential = null;
            sqlPlayer.Agility_Base = null;
            sqlPlayer.Agility_Potential = null;
            sqlPlayer.Jumping_Base = null;
            sqlPlayer.Jumping_Potential = null;
            sqlPlayer.Stamina_Base = null;
            sqlPlayer.Stamina_Potential = null;
            sqlPlayer.Coordination_Base = null;
            sqlPlayer.Intelligence_Base = null;
            sqlPlayer.Discipline_Base = null;
            sqlPlayer.Arm_Base = null;
            sqlPlayer.Hand_Base = null;
            sqlPlayer.Foot_Base = null;
            sqlPlayer.Kick_Base = null;
        }

        #region Generate Training

        /// <summary>
        /// Draws five new training rows for each team with IdOwner 0 in the world and league, with
        /// head coach as manager and no player or game. Returns null if the team, manager or
        /// old-training select fails.
        /// </summary>
        private static SqlDictionaryTraining GenerateUnmanagedTeamTrainings(ulong idWorld, TypeLeague typeLeague, SqlHandler sqlHandler)
        {
            // Indexed by TypePlayerGroup value. Rows 1 to 3 and 5 to 9 each list three choices,
            // while indexes 0 and 4 are left null. A type listed twice in a row is twice as likely
            // to be drawn.
            TypeTraining[][] trainings = new TypeTraining[10][];
            trainings[1] = new TypeTraining[]
                {
                    TypeTraining.TEAM_PLAY,
                    TypeTraining.TEAM_PLAY,
                    TypeTraining.ARM_TECHNIC,
                };

            trainings[2] = new TypeTraining[]
                {
                    TypeTraining.TEAM_PLAY,
                    TypeTraining.PROGRESSION,
                    TypeTraining.PROGRESSION,
                };

            trainings[3] = new TypeTraining[]
                {
                    TypeTraining.TEAM_PLAY,
                    TypeTraining.ARM_TECHNIC,
                    TypeTraining.PROGRESSION
                };

            trainings[5] = new TypeTraining[]
                {
                    TypeTraining.ARM_TECHNIC,
                    TypeTraining.FOOT_TECHNIC,
                    TypeTraining.PROGRESSION
                };

            trainings[6] = new TypeTraining[]
                {
                    TypeTraining.ARM_TECHNIC,
                    TypeTraining.FOOT_TECHNIC,
                    TypeTraining.PROGRESSION
                };

            trainings[7] = new TypeTraining[]
                {
                    TypeTraining.TEAM_PLAY,
                    TypeTraining.FOOT_TECHNIC,
                    TypeTraining.PROGRESSION
                };

            trainings[8] = new TypeTraining[]
                {
                    TypeTraining.TEAM_PLAY,
                    TypeTraining.ARM_TECHNIC,
                    TypeTraining.PROGRESSION
                };

            trainings[9] = new TypeTraining[]
                {
                    TypeTraining.TEAM_PLAY,
                    TypeTraining.KICK_TECHNIC,
                    TypeTraining.PROGRESSION
                };

            SqlFilterTeam filter = new SqlFilterTeam();
            filter.IdWorld = idWorld;
            filter.League = typeLeague;
            // Unlike the unfiltered team select in ProcessTraining, this one is limited to the
            // given world and league.
            SqlDictionaryTeam teams = SqlQuery.Select<SqlTableTeam, SqlDictionaryTeam>(filter, sqlHandler);

            // The manager table is read only so its status can be checked; its data is not used
            // afterwards.
            SqlDictionaryManager managers = SqlQuery.Select<SqlTableManager, SqlDictionaryManager>(sqlHandler);

            if (!teams.StatusInfoValue.Status || !managers.StatusInfoValue.Status)
            {
                return null;
            }

            // Despite its name, this list gathers the teams whose IdOwner is 0.
            List<SqlTeam> managedTeams = new List<SqlTeam>();
            foreach (SqlTeam team in teams.DataList)
            {
                if (team.IdOwner == 0)
                {
                    managedTeams.Add(team);
                }
            }

            SqlFilterTraining filterTraining = new SqlFilterTraining()
            {
                IdWorld = idWorld,
                TypeLeague = typeLeague
            };
            // Reads the current queue so that a draw already present for the team is not queued
            // again.
            SqlDictionaryTraining oldTrainings = SqlQuery.Select<SqlTableTraining, SqlDictionaryTraining>(filterTraining, sqlHandler);
            if (!oldTrainings.StatusInfoValue.Status)
            {
                return null;
            }
            SqlDictionaryTraining sqlTrainings = new SqlDictionaryTraining();
            // Ids start at 110 and keep counting across all teams, so with three teams the new
            // rows get ids 110 to 124.
            ulong currentId = 110;
            Random rand = Tool.Rand.GetNewRandom();
            foreach (SqlTeam team in managedTeams)
            {
                // i advances only when a draw is accepted. Rejected draws repeat, and the loop has
                // no other way out.
                for (uint i = 0; i < 5; )
                {
                    // rand.Next(9)+1 gives groups 1 to 9. TE is folded into WR, and WR
                    // then pairs with TE as its second group, as the training box pairs them.
                    // Every other group pairs with TYPE_PLAYERGROUPE_UNDEFINED.
                    TypePlayerGroup group1 = (TypePlayerGroup)(rand.Next(9) + 1);
                    if(group1 == TypePlayerGroup.TE)
                        group1 = TypePlayerGroup.WR;

                    TypePlayerGroup group2 = group1 == TypePlayerGroup.WR ? TypePlayerGroup.TE : TypePlayerGroup.TYPE_PLAYERGROUPE_UNDEFINED;
                    // rand.Next(3) gives 0, 1 or 2, picking one entry of the group's row. For
                    // example, group 2 draws PROGRESSION with chance 2/3 and TEAM_PLAY with 1/3.
                    TypeTraining typeTraining = trainings[(uint)group1][rand.Next(3)];

                    // A draw is rejected when the old queue already has a row for this team with
                    // the same type and a first group equal to group1 or group2. Only the old
                    // queue is compared here, not the rows drawn earlier in this loop.
                    if (oldTrainings.DataList.FirstOrDefault(training => 
                        training.IdTeam == team.Id 
                        && training.TypeTraining == typeTraining
                        && (
                            training.TypePlayerGroup1 == group1 || 
                            training.TypePlayerGroup1 == group2)
                            ) == null)
                    {
                        SqlTraining sqlTraining = new SqlTraining();
                        sqlTraining.IdTeam = (uint)team.Id;
                        sqlTraining.TypeManager = TypeManager.HEAD_COACH;
                        sqlTraining.TypeTraining = typeTraining;
                        // Id 0 for player and game marks a group-wide session not tied to one
                        // player or game.
                        sqlTraining.IdPlayer = 0;
                        sqlTraining.IdGame = 0;
                        sqlTraining.TypePlayerGroup1 = group1;
                        sqlTraining.TypePlayerGroup2 = group2;
                        sqlTraining.Id = currentId++;
                        sqlTrainings.Add(sqlTraining);
                        i++;
                    }
                }
            }
            return sqlTrainings;
        }

        #endregion Generate Training

        #region Process Training

        /// <summary>
        /// Returns the players who take part in a group session, or null if the select fails or an
        /// injury write fails. Players who drop out today are left out of the list but not treated
        /// as an error.
        /// </summary>
        private static List<SqlPlayerAllFieldJoin> InitPlayerToTrain(SqlDictionary<SqlPlayerAllFieldJoin> playerTrain, TypeDay week, SqlTraining training, Dictionary<ulong, bool> injuredPlayers, TypeLeague typeLeague, Random rand, SqlHandler sqlHandler)
        {
            // Selects the team's players in either of the training's two groups who are not
            // refusing to play. The SuspensionNotNull setting goes to the filter as false.
            SqlFilterPlayerJoin filterPlayerJoin = new SqlFilterPlayerJoin()
            {
                IdTeam = training.IdTeam,
                RefuseToPlay = false,
                TypePlayerGroup = training.TypePlayerGroup1,
                TypePlayerGroupOR = training.TypePlayerGroup2,
                SuspensionNotNull = false
            };
            // These joins fill the extra data that GetJoin reads later: injury for the TimeOff
            // check and for building the injury, and the more-info join passed to the injury news.
            SqlTablePlayerAllFieldJoin sqlTablePlayerAllFieldJoin = new SqlTablePlayerAllFieldJoin();
            sqlTablePlayerAllFieldJoin.AddJoin<SqlJoinPlayerMore>(new SqlJoinPlayerMore());
            sqlTablePlayerAllFieldJoin.AddJoin<SqlJoinPlayerGroup>(new SqlJoinPlayerGroup());
            sqlTablePlayerAllFieldJoin.AddJoin<SqlJoinPlayerInjury>(new SqlJoinPlayerInjury());
            sqlTablePlayerAllFieldJoin.AddJoin<SqlJoinPlayerSuspension>(new SqlJoinPlayerSuspension());
            SqlDictionary<SqlPlayerAllFieldJoin> players = SqlQuery.Select<SqlDictionary<SqlPlayerAllFieldJoin>>(sqlTablePlayerAllFieldJoin, filterPlayerJoin, sqlHandler);
            if (!players.StatusInfoValue.Status)
            {
                return null;
            }

            List<SqlPlayerAllFieldJoin> sqlPlayers = new List<SqlPlayerAllFieldJoin>();
            SqlPlayerInjury injury;
            foreach (SqlPlayerAllFieldJoin player in players.DataList)
            {
                injury = player.GetJoin<SqlPlayerInjury>();
                // Only signed players without an injury marked TimeOff are rolled for injury and
                // trained. The casts need Signed, and TimeOff when an injury exists, to hold a
                // value.
                if ((bool)player.Signed &&
                    (injury == null || !(bool)injury.TimeOff))
                {
                    switch (ProcessPlayerInjury(playerTrain, week, player, injuredPlayers, typeLeague, rand, sqlHandler))
                    {
                        case PlayerInjuriesTest.Failed: continue;
                        case PlayerInjuriesTest.Error: return null;
                        case PlayerInjuriesTest.Success: break;
                    }
                    // Returns the instance already cached in playerTrain when there is one, so
                    // this session builds on changes made earlier in the run instead of on the
                    // freshly loaded copy.
                    sqlPlayers.Add(playerTrain.Data.ContainsKey(player.Id) ? playerTrain.Data[player.Id] : player);
                }
            }
            return sqlPlayers;
        }

        /// <summary>
        /// Decides once per run whether a player drops out today and may record an injury. Success
        /// lets the caller train the player, Failed means skip the player, and Error means an
        /// injury write failed.
        /// </summary>
        private static PlayerInjuriesTest ProcessPlayerInjury(SqlDictionary<SqlPlayerAllFieldJoin> playerTrain, TypeDay week, SqlPlayerAllFieldJoin player, Dictionary<ulong, bool> injuredPlayers, TypeLeague typeLeague, Random rand, SqlHandler sqlHandler)
        {
            // Later calls for the same player skip every roll and return the stored outcome.
            if (!injuredPlayers.ContainsKey(player.Id))
            {
                injuredPlayers.Add(player.Id, false);
                float injuredPlayerThreshol = 95;
                // The safe threshold is out of 1000. With Resistance 66 and Work_Ethic 50 it is
                // (95 + 2 + 1) × 10 = 980. The dice draws 0 to 1000 and goes on only above that,
                // so 20 of 1001 values.
                double probaDayInjured = (injuredPlayerThreshol + ((float)player.Resistance / 33) + ((float)player.Work_Ethic / 50)) * 10;
                int injuredPlayerDice = rand.Next(1001);
                if (injuredPlayerDice > probaDayInjured)
                {
                    // Second roll: a value from 0 to 99 above Resistance records an injury. With
                    // Resistance 66, that is 33 of 100 values. A lower value lets the player stay
                    // uninjured but still marked out for today.
                    float serieuxSpecificParam = rand.Next(100);
                    if (serieuxSpecificParam > (float)player.Resistance)
                    {
                        SqlPlayerInjury sqlInjury = player.GetJoin<SqlPlayerInjury>();
                        if (sqlInjury == null)
                        {
                            sqlInjury = new SqlPlayerInjury();
                        }
                        sqlInjury.IdPlayer = player.Id;
                        // An injury row that already has a type keeps its seriousness. Otherwise
                        // rand.Next(0, 100) below 50 gives a minor injury and 50 or more gives a
                        // serious one, an even split.
                        sqlInjury.IsSerious = sqlInjury.TypeInjury != null ? (bool)sqlInjury.IsSerious : rand.Next(0, 100) < 50 ? false : true;

                        if (sqlInjury.TypeInjury == null)
                        {
                            // rand.Next excludes its upper bound, so the draw runs from 1 up to
                            // one less than the number of TypeInjury members.
                            sqlInjury.TypeInjury = (TypeInjury)rand.Next(1, Enum.GetValues(typeof(TypeInjury)).Length);
                        }

                        SqlFilterInjuryClass filterInjuryClass = new SqlFilterInjuryClass()
                        {
                            TypeInjury = sqlInjury.TypeInjury,
                        };
                        SqlDictionaryInjuryClass sqlInjuryClasses = SqlQuery.Select<SqlTableInjuryClass, SqlDictionaryInjuryClass>(filterInjuryClass, sqlHandler);
                        // Takes the first matching injury class, and that class's two duration
                        // levels. An empty result throws here.
                        SqlInjuryClass sqlInjuryClass = sqlInjuryClasses.DataList[0];

                        SqlPlayerMore playerMore = player.GetJoin<SqlPlayerMore>();
                        // Serious injuries use DurationLevel2 and the rest DurationLevel1. TimeOff
                        // is set to false on the saved row.
                        sqlInjury.Duration = (sqlInjury.IsSerious ?? false) ? sqlInjuryClass.DurationLevel2 : sqlInjuryClass.DurationLevel1;
                        sqlInjury.TimeOff = false;

                        // The news entry is inserted before the injury row is saved, so a failing
                        // save below still leaves the news in place.
                        Tool.NewsInsertion.News.InsertNewsInjury(player, playerMore, sqlInjury, sqlHandler);

                        // Id 0 means no saved row was joined. The database is checked once more
                        // for an injury of this player before inserting.
                        if (sqlInjury.Id == 0)
                        {
                            if (SqlQuery.SelectUnique<SqlPlayerInjury, SqlTablePlayerInjury>(new SqlFilterPlayerInjury() { IdPlayer = sqlInjury.IdPlayer }, sqlHandler) != null)
                            {
                                System.Console.WriteLine("Error player can't have more than one injury!!!");
                                // Returns Failed while injuredPlayers still holds false for this
                                // player. Later calls in the same run therefore return Success and
                                // the player trains in later sessions.
                                return PlayerInjuriesTest.Failed;
                            }
                            // The injury is stamped with the numeric value of the TypeDay passed
                            // in.
                            sqlInjury.Day = Convert.ToUInt32(week);
                            if (!SqlQuery.Insert<SqlTablePlayerInjury>(sqlInjury, sqlHandler).Status)
                            {
                                return PlayerInjuriesTest.Error;
                            }
                        }
                        else
                        {
                            if (!SqlQuery.Update<SqlTablePlayerInjury>(sqlInjury, sqlHandler).Status)
                            {
                                return PlayerInjuriesTest.Error;
                            }
                        }
                        // Each recorded injury lowers Resistance, by 2 for serious and 1
                        // otherwise. The player is cached in playerTrain so the lower value is
                        // saved at the end, even if no session trains them.
                        player.Resistance = (float)player.Resistance - ((bool)sqlInjury.IsSerious ? 2 : 1);
                        if (!playerTrain.Data.ContainsKey(player.Id))
                        {
                            playerTrain.Add(player);
                        }
                    }
                    // Set whenever the first roll passes, whether or not the second roll recorded
                    // an injury. The player is then skipped for the rest of the run.
                    injuredPlayers[player.Id] = true;
                }
            }
            // A player who already sat in injuredPlayers with false, or who passed the first roll
            // safely on this call, returns Success.
            return injuredPlayers[player.Id] ? PlayerInjuriesTest.Failed : PlayerInjuriesTest.Success;
        }

        /// <summary>
        /// Multiplies an age factor by the day's efficiency, both divided by 100. For PRO, Year 2
        /// gives (6 − 2) × 10 + 100 = 140, and with efficiency 100 the result is 1.4 × 1.0 = 1.4.
        /// Other leagues use an age factor of 1, and Year 6 or above in PRO brings it to 1 or
        /// lower.
        /// </summary>
        private static float EvalInfluence(SqlPlayerAllFieldJoin player, float periodEfficiency, TypeLeague typeLeague)
        {
            float ageEfficiency = (typeLeague == TypeLeague.PRO) ? ((6 - (int)player.Year) * 10) + 100 : 100;
            ageEfficiency /= 100;
            periodEfficiency /= 100;
            return ageEfficiency * periodEfficiency;
        }

        /// <summary>
        /// Moves charac toward potentiel by a share that depends on work ethic, discipline,
        /// influence and conditions. Example: potentiel 80, charac 60, Work_Ethic 50, Discipline 50
        /// gives progression 20 × 50 / 200 = 5. With influence 1.4 and conditions 100 in PRO,
        /// upgrade is 5 × 140 / 1000 = 0.7. A boost adds 0.233, so charac becomes about 60.93.
        /// </summary>
        private static float UpgradeCharacteristic(SqlPlayerAllFieldJoin player, ref float? charac, float potentiel, float influence, bool boost, float conditions, TypeLeague typeLeague)
        {
            float progression = ((potentiel - (float)charac) * ((float)player.Work_Ethic * 0.7f + (float)player.Discipline * 0.3f)) / 200;
            // Non-PRO leagues divide by 500 instead of 1000, so the same inputs gain twice as
            // much.
            float upgrade = progression * (influence * conditions) / (typeLeague == TypeLeague.PRO ? 1000 : 500);
            float boostIncrease = boost ? (upgrade / 3) : 0;
            // The stored value is capped at 99, whatever the potential.
            charac = Math.Min(99, (float)charac + upgrade + boostIncrease);
            // The returned gain leaves out the boost and the cap. The result row's Value can
            // therefore differ from the change seen in RegisValue.
            return upgrade;
        }

        /// <summary>
        /// Inserts one player-level modifier row for the team and player, and returns the insert
        /// status.
        /// </summary>
        private static bool MatchModifierTraining(uint idTeam, ulong idPlayer, TypeMatchModifier matchModifier, SqlHandler sqlHandler)
        {
            SqlInfoPlayerMatchModifier modifier = new SqlInfoPlayerMatchModifier()
            {
                IdTeam = idTeam,
                IdPlayer = idPlayer,
                TypeMatchModifier = matchModifier,
            };
            return SqlQuery.Insert<SqlTableInfoPlayerMatchModifier>(modifier, sqlHandler).Status;
        }

        /// <summary>
        /// Inserts one team-level modifier row holding the training's team and game ids.
        /// </summary>
        private static bool MatchModifierGameTraining(SqlTraining training, TypeMatchModifier matchModifier, SqlHandler sqlHandler)
        {
            SqlInfoTeamMatchModifier modifier = new SqlInfoTeamMatchModifier()
            {
                IdTeam = (uint?)training.IdTeam,
                IdGame = (uint?)training.IdGame,
            };
            return SqlQuery.Insert<SqlTableInfoTeamMatchModifier>(modifier, sqlHandler).Status;
        }

        /// <summary>
        /// Raises Coordination, Intelligence and Discipline toward a target. The target is the
        /// matching _Base value times 1 for PRO, 0.9 for high school and 0.8 for university, and
        /// each raise adds one COORDINATION, INTELLIGENCE or DISCIPLINE result row.
        /// </summary>
        private static bool TeamPlayTraining(SqlDictionary<SqlPlayerAllFieldJoin> playerTrain, TypeDay week, SqlDictionaryTrainingResult trainingResult, SqlTraining training, float conditions, float efficiency, bool boost, TypeLeague typeLeague, Dictionary<ulong, bool> injuredPlayers, Random rand, SqlHandler sqlHandler)
        {
            List<SqlPlayerAllFieldJoin> players = InitPlayerToTrain(playerTrain, week, training, injuredPlayers, typeLeague, rand, sqlHandler);
            if (players == null)
            {
                return false;
            }
            float periodTrainingCoef = 0;
            float influence;
            SqlTrainingResult sqlTrainingResult;
            foreach (SqlPlayerAllFieldJoin player in players)
            {
                periodTrainingCoef = 0;
                influence = EvalInfluence(player, efficiency, typeLeague);
                // A league outside these three leaves the target at 0, so the comparison below
                // finds no stat to raise.
                switch (typeLeague)
                {
                    case TypeLeague.PRO: periodTrainingCoef = (float)player.Coordination_Base * 1; break;
                    case TypeLeague.HIGH_SCHOOL: periodTrainingCoef = (float)player.Coordination_Base * 0.9f; break;
                    case TypeLeague.UNIVERSITY: periodTrainingCoef = (float)player.Coordination_Base * 0.8f; break;
                }
                // A stat already at or above its target is left alone and gets no result row. For
                // example, with Coordination_Base 70 at university the target is 56, so a
                // Coordination of 60 is not trained.
                if (periodTrainingCoef > (float)player.Coordination)
                {
                    sqlTrainingResult = new SqlTrainingResult();
                    sqlTrainingResult.TypeTrainingResult = TypeTrainingResult.COORDINATION;
                    sqlTrainingResult.IdPlayer = player.Id;
                    sqlTrainingResult.Value = UpgradeCharacteristic(player, ref player.CoordinationField, periodTrainingCoef, influence, boost, conditions, typeLeague);
                    sqlTrainingResult.RegisValue = player.Coordination;
                    // The id is the dictionary's count before adding, so ids run 0, 1, 2 and so on
                    // across every handler that shares trainingResult.
                    sqlTrainingResult.Id = (ulong)trainingResult.Data.Count;
                    trainingResult.Add(sqlTrainingResult);
                }

                switch (typeLeague)
                {
                    case TypeLeague.PRO: periodTrainingCoef = (float)player.Intelligence_Base * 1; break;
                    case TypeLeague.HIGH_SCHOOL: periodTrainingCoef = (float)player.Intelligence_Base * 0.9f; break;
                    case TypeLeague.UNIVERSITY: periodTrainingCoef = (float)player.Intelligence_Base * 0.8f; break;
                }
                if (periodTrainingCoef > (float)player.Intelligence)
                {
                    sqlTrainingResult = new SqlTrainingResult();
                    sqlTrainingResult.TypeTrainingResult = TypeTrainingResult.INTELLIGENCE;
                    sqlTrainingResult.IdPlayer = player.Id;
                    // Discipline is raised last, so the two gains above use the player's
                    // Discipline as it stood before this session.
                    sqlTrainingResult.Value = UpgradeCharacteristic(player, ref player.IntelligenceField, periodTrainingCoef, influence, boost, conditions, typeLeague);
                    sqlTrainingResult.RegisValue = player.Intelligence;
                    sqlTrainingResult.Id = (ulong)trainingResult.Data.Count;
                    trainingResult.Add(sqlTrainingResult);
                }

                switch (typeLeague)
                {
                    case TypeLeague.PRO: periodTrainingCoef = (float)player.Discipline_Base * 1; break;
                    case TypeLeague.HIGH_SCHOOL: periodTrainingCoef = (float)player.Discipline_Base * 0.9f; break;
                    case TypeLeague.UNIVERSITY: periodTrainingCoef = (float)player.Discipline_Base * 0.8f; break;
                }
                if (periodTrainingCoef > (float)player.Discipline)
                {
                    sqlTrainingResult = new SqlTrainingResult();
                    sqlTrainingResult.TypeTrainingResult = TypeTrainingResult.DISCIPLINE;
                    sqlTrainingResult.IdPlayer = player.Id;
                    sqlTrainingResult.Value = UpgradeCharacteristic(player, ref player.DisciplineField, periodTrainingCoef, influence, boost, conditions, typeLeague);
                    sqlTrainingResult.RegisValue = player.Discipline;
                    sqlTrainingResult.Id = (ulong)trainingResult.Data.Count;
                    trainingResult.Add(sqlTrainingResult);
                }

                // Every selected player is cached here, even one with no stat raised, so the same
                // object is reused by later sessions.
                if (!playerTrain.Data.ContainsKey(player.Id))
                {
                    playerTrain.Add(player);
                }
            }
            return true;
        }

        /// <summary>
        /// Raises Arm toward Arm_Base times the league factor, in the same way as TeamPlayTraining.
        /// A player is cached in playerTrain only when Arm was raised.
        /// </summary>
        private static bool ArmTechnicTraining(SqlDictionary<SqlPlayerAllFieldJoin> playerTrain, TypeDay week, SqlDictionaryTrainingResult trainingResult, SqlTraining training, float conditions, float efficiency, bool boost, TypeLeague typeLeague, Dictionary<ulong, bool> injuredPlayers, Random rand, SqlHandler sqlHandler)
        {
            List<SqlPlayerAllFieldJoin> players = InitPlayerToTrain(playerTrain, week, training, injuredPlayers, typeLeague, rand, sqlHandler);
            if (players == null)
            {
                return false;
            }
            float influence, periodTrainingCoef;
            SqlTrainingResult sqlTrainingResult;
            foreach (SqlPlayerAllFieldJoin player in players)
            {
                influence = EvalInfluence(player, efficiency, typeLeague);
                periodTrainingCoef = 0;
                switch (typeLeague)
                {
                    case TypeLeague.PRO: periodTrainingCoef = (float)player.Arm_Base * 1; break;
                    case TypeLeague.HIGH_SCHOOL: periodTrainingCoef = (float)player.Arm_Base * 0.9f; break;
                    case TypeLeague.UNIVERSITY: periodTrainingCoef = (float)player.Arm_Base * 0.8f; break;
                }
                if (periodTrainingCoef > (float)player.Arm)
                {
                    sqlTrainingResult = new SqlTrainingResult();
                    sqlTrainingResult.TypeTrainingResult = TypeTrainingResult.ARM;
                    sqlTrainingResult.IdPlayer = player.Id;
                    sqlTrainingResult.Value = UpgradeCharacteristic(player, ref player.ArmField, periodTrainingCoef, influence, boost, conditions, typeLeague);
                    sqlTrainingResult.RegisValue = player.Arm;
                    sqlTrainingResult.Id = (ulong)trainingResult.Data.Count;
                    trainingResult.Add(sqlTrainingResult);
                    if (!playerTrain.Data.ContainsKey(player.Id))
                    {
                        playerTrain.Add(player);
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Raises Hand toward Hand_Base times the league factor. It adds a HAND result row and
        /// caches only the players whose Hand was raised.
        /// </summary>
        private static bool HandTechnicTraining(SqlDictionary<SqlPlayerAllFieldJoin> playerTrain, TypeDay week, SqlDictionaryTrainingResult trainingResult, SqlTraining training, float conditions, float efficiency, bool boost, TypeLeague typeLeague, Dictionary<ulong, bool> injuredPlayers, Random rand, SqlHandler sqlHandler)
        {
            List<SqlPlayerAllFieldJoin> players = InitPlayerToTrain(playerTrain, week, training, injuredPlayers, typeLeague, rand, sqlHandler);
            if (players == null)
            {
                return false;
            }
            float influence, periodTrainingCoef;
            SqlTrainingResult sqlTrainingResult;
            foreach (SqlPlayerAllFieldJoin player in players)
            {
                influence = EvalInfluence(player, efficiency, typeLeague);
                periodTrainingCoef = 0;
                switch (typeLeague)
                {
                    case TypeLeague.PRO: periodTrainingCoef = (float)player.Hand_Base * 1; break;
                    case TypeLeague.HIGH_SCHOOL: periodTrainingCoef = (float)player.Hand_Base * 0.9f; break;
                    case TypeLeague.UNIVERSITY: periodTrainingCoef = (float)player.Hand_Base * 0.8f; break;
                }
                if (periodTrainingCoef > (float)player.Hand)
                {
                    sqlTrainingResult = new SqlTrainingResult();
                    sqlTrainingResult.TypeTrainingResult = TypeTrainingResult.HAND;
                    sqlTrainingResult.IdPlayer = player.Id;
                    sqlTrainingResult.Value = UpgradeCharacteristic(player, ref player.HandField, periodTrainingCoef, influence, boost, conditions, typeLeague);
                    sqlTrainingResult.RegisValue = player.Hand;
                    sqlTrainingResult.Id = (ulong)trainingResult.Data.Count;
                    trainingResult.Add(sqlTrainingResult);
                    if (!playerTrain.Data.ContainsKey(player.Id))
                    {
                        playerTrain.Add(player);
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Raises Foot toward Foot_Base times the league factor. It adds a FOOT result row and
        /// caches only the players whose Foot was raised.
        /// </summary>
        private static bool FootTechnicTraining(SqlDictionary<SqlPlayerAllFieldJoin> playerTrain, TypeDay week, SqlDictionaryTrainingResult trainingResult, SqlTraining training, float conditions, float efficiency, bool boost, TypeLeague typeLeague, Dictionary<ulong, bool> injuredPlayers, Random rand, SqlHandler sqlHandler)
        {
            List<SqlPlayerAllFieldJoin> players = InitPlayerToTrain(playerTrain, week, training, injuredPlayers, typeLeague, rand, sqlHandler);
            if (players == null)
            {
                return false;
            }
            float influence, periodTrainingCoef;
            SqlTrainingResult sqlTrainingResult;
            foreach (SqlPlayerAllFieldJoin player in players)
            {
                influence = EvalInfluence(player, efficiency, typeLeague);
                periodTrainingCoef = 0;
                switch (typeLeague)
                {
                    case TypeLeague.PRO: periodTrainingCoef = (float)player.Foot_Base * 1; break;
                    case TypeLeague.HIGH_SCHOOL: periodTrainingCoef = (float)player.Foot_Base * 0.9f; break;
                    case TypeLeague.UNIVERSITY: periodTrainingCoef = (float)player.Foot_Base * 0.8f; break;
                }
                if (periodTrainingCoef > (float)player.Foot)
                {
                    sqlTrainingResult = new SqlTrainingResult();
                    sqlTrainingResult.TypeTrainingResult = TypeTrainingResult.FOOT;
                    sqlTrainingResult.IdPlayer = player.Id;
                    sqlTrainingResult.Value = UpgradeCharacteristic(player, ref player.FootField, periodTrainingCoef, influence, boost, conditions, typeLeague);
                    sqlTrainingResult.RegisValue = player.Foot;
                    sqlTrainingResult.Id = (ulong)trainingResult.Data.Count;
                    trainingResult.Add(sqlTrainingResult);
                    if (!playerTrain.Data.ContainsKey(player.Id))
                    {
                        playerTrain.Add(player);
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Raises Kick toward Kick_Base times the league factor. It adds a KICK result row and
        /// caches only the players whose Kick was raised.
        /// </summary>
        private static bool KickTechnicTraining(SqlDictionary<SqlPlayerAllFieldJoin> playerTrain, TypeDay week, SqlDictionaryTrainingResult trainingResult, SqlTraining training, float conditions, float efficiency, bool boost, TypeLeague typeLeague, Dictionary<ulong, bool> injuredPlayers, Random rand, SqlHandler sqlHandler)
        {
            List<SqlPlayerAllFieldJoin> players = InitPlayerToTrain(playerTrain, week, training, injuredPlayers, typeLeague, rand, sqlHandler);
            if (players == null)
            {
                return false;
            }
            float influence, periodTrainingCoef;
            SqlTrainingResult sqlTrainingResult;
            foreach (SqlPlayerAllFieldJoin player in players)
            {
                influence = EvalInfluence(player, efficiency, typeLeague);
                periodTrainingCoef = 0;
                switch (typeLeague)
                {
                    case TypeLeague.PRO: periodTrainingCoef = (float)player.Kick_Base * 1; break;
                    case TypeLeague.HIGH_SCHOOL: periodTrainingCoef = (float)player.Kick_Base * 0.9f; break;
                    case TypeLeague.UNIVERSITY: periodTrainingCoef = (float)player.Kick_Base * 0.8f; break;
                }
                if (periodTrainingCoef > (float)player.Kick)
                {
                    sqlTrainingResult = new SqlTrainingResult();
                    sqlTrainingResult.TypeTrainingResult = TypeTrainingResult.KICK;
                    sqlTrainingResult.IdPlayer = player.Id;
                    sqlTrainingResult.Value = UpgradeCharacteristic(player, ref player.KickField, periodTrainingCoef, influence, boost, conditions, typeLeague);
                    sqlTrainingResult.RegisValue = player.Kick;
                    sqlTrainingResult.Id = (ulong)trainingResult.Data.Count;
                    trainingResult.Add(sqlTrainingResult);
                    if (!playerTrain.Data.ContainsKey(player.Id))
                    {
                        playerTrain.Add(player);
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Raises six physical stats: Strenght, Agility, Speed, Acceleration, Jumping and Stamina.
        /// Each target is the stat's _Base plus a league share of its _Potential, and every raised
        /// stat gets its own result row.
        /// </summary>
        private static bool ProgressionTraining(SqlDictionary<SqlPlayerAllFieldJoin> playerTrain, TypeDay week, SqlDictionaryTrainingResult trainingResult, SqlTraining training, float conditions, float efficiency, bool boost, TypeLeague typeLeague, Dictionary<ulong, bool> injuredPlayers, Random rand, SqlHandler sqlHandler)
        {
            List<SqlPlayerAllFieldJoin> players = InitPlayerToTrain(playerTrain, week, training, injuredPlayers, typeLeague, rand, sqlHandler);
            if (players == null)
            {
                return false;
            }
            float influence, periodTrainingCoef;
            SqlTrainingResult sqlTrainingResult;
            foreach (SqlPlayerAllFieldJoin player in players)
            {
                influence = EvalInfluence(player, efficiency, typeLeague);
                periodTrainingCoef = 0;
                // The potential share is all of it for PRO, two thirds for high school and one
                // third for university. For example, Strenght_Base 50 with Strenght_Potential 30
                // at high school gives a target of 70. Any other league uses the base alone.
                periodTrainingCoef = (float)player.Strenght_Base;
                switch (typeLeague)
                {
                    case TypeLeague.PRO: periodTrainingCoef += (float)player.Strenght_Potential * 3 / 3; break;
                    case TypeLeague.HIGH_SCHOOL: periodTrainingCoef += (float)player.Strenght_Potential * 2 / 3; break;
                    case TypeLeague.UNIVERSITY: periodTrainingCoef += (float)player.Strenght_Potential * 1 / 3; break;
                }
                if (periodTrainingCoef > (float)player.Strenght)
                {
                    sqlTrainingResult = new SqlTrainingResult();
                    sqlTrainingResult.TypeTrainingResult = TypeTrainingResult.STRENGHT;
                    sqlTrainingResult.IdPlayer = player.Id;
                    sqlTrainingResult.Value = UpgradeCharacteristic(player, ref player.StrenghtField, periodTrainingCoef, influence, boost, conditions, typeLeague);
                    sqlTrainingResult.RegisValue = player.Strenght;
                    sqlTrainingResult.Id = (ulong)trainingResult.Data.Count;
                    trainingResult.Add(sqlTrainingResult);
                }

                periodTrainingCoef = (float)player.Agility_Base;
                switch (typeLeague)
                {
                    case TypeLeague.PRO: periodTrainingCoef += (float)player.Agility_Potential * 3 / 3; break;
                    case TypeLeague.HIGH_SCHOOL: periodTrainingCoef += (float)player.Agility_Potential * 2 / 3; break;
                    case TypeLeague.UNIVERSITY: periodTrainingCoef += (float)player.Agility_Potential * 1 / 3; break;
                }
                if (periodTrainingCoef > (float)player.Agility)
                {
                    sqlTrainingResult = new SqlTrainingResult();
                    sqlTrainingResult.TypeTrainingResult = TypeTrainingResult.AGILITY;
                    sqlTrainingResult.IdPlayer = player.Id;
                    sqlTrainingResult.Value = UpgradeCharacteristic(player, ref player.AgilityField, periodTrainingCoef, influence, boost, conditions, typeLeague);
                    sqlTrainingResult.RegisValue = player.Agility;
                    sqlTrainingResult.Id = (ulong)trainingResult.Data.Count;
                    trainingResult.Add(sqlTrainingResult);
                }

                periodTrainingCoef = (float)player.Speed_Base;
                switch (typeLeague)
                {
                    case TypeLeague.PRO: periodTrainingCoef += (float)player.Speed_Potential * 3 / 3; break;
                    case TypeLeague.HIGH_SCHOOL: periodTrainingCoef += (float)player.Speed_Potential * 2 / 3; break;
                    case TypeLeague.UNIVERSITY: periodTrainingCoef += (float)player.Speed_Potential * 1 / 3; break;
                }
                if (periodTrainingCoef > (float)player.Speed)
                {
                    sqlTrainingResult = new SqlTrainingResult();
                    sqlTrainingResult.TypeTrainingResult = TypeTrainingResult.SPEED;
                    sqlTrainingResult.IdPlayer = player.Id;
                    sqlTrainingResult.Value = UpgradeCharacteristic(player, ref player.SpeedField, periodTrainingCoef, influence, boost, conditions, typeLeague);
                    sqlTrainingResult.RegisValue = player.Speed;
                    sqlTrainingResult.Id = (ulong)trainingResult.Data.Count;
                    trainingResult.Add(sqlTrainingResult);
                }

                periodTrainingCoef = (float)player.Acceleration_Base;
                switch (typeLeague)
                {
                    case TypeLeague.PRO: periodTrainingCoef += (float)player.Acceleration_Potential * 3 / 3; break;
                    case TypeLeague.HIGH_SCHOOL: periodTrainingCoef += (float)player.Acceleration_Potential * 2 / 3; break;
                    case TypeLeague.UNIVERSITY: periodTrainingCoef += (float)player.Acceleration_Potential * 1 / 3; break;
                }
                if (periodTrainingCoef > (float)player.Acceleration)
                {
                    sqlTrainingResult = new SqlTrainingResult();
                    sqlTrainingResult.TypeTrainingResult = TypeTrainingResult.ACCELERATION;
                    sqlTrainingResult.IdPlayer = player.Id;
                    sqlTrainingResult.Value = UpgradeCharacteristic(player, ref player.AccelerationField, periodTrainingCoef, influence, boost, conditions, typeLeague);
                    sqlTrainingResult.RegisValue = player.Acceleration;
                    sqlTrainingResult.Id = (ulong)trainingResult.Data.Count;
                    trainingResult.Add(sqlTrainingResult);
                }

                periodTrainingCoef = (float)player.Jumping_Base;
                switch (typeLeague)
                {
                    case TypeLeague.PRO: periodTrainingCoef += (float)player.Jumping_Potential * 3 / 3; break;
                    case TypeLeague.HIGH_SCHOOL: periodTrainingCoef += (float)player.Jumping_Potential * 2 / 3; break;
                    case TypeLeague.UNIVERSITY: periodTrainingCoef += (float)player.Jumping_Potential * 1 / 3; break;
                }
                if (periodTrainingCoef > (float)player.Jumping)
                {
                    sqlTrainingResult = new SqlTrainingResult();
                    sqlTrainingResult.TypeTrainingResult = TypeTrainingResult.JUMPING;
                    sqlTrainingResult.IdPlayer = player.Id;
                    sqlTrainingResult.Value = UpgradeCharacteristic(player, ref player.JumpingField, periodTrainingCoef, influence, boost, conditions, typeLeague);
                    sqlTrainingResult.RegisValue = player.Jumping;
                    sqlTrainingResult.Id = (ulong)trainingResult.Data.Count;
                    trainingResult.Add(sqlTrainingResult);
                }

                periodTrainingCoef = (float)player.Stamina_Base;
                switch (typeLeague)
                {
                    case TypeLeague.PRO: periodTrainingCoef += (float)player.Stamina_Potential * 3 / 3; break;
                    case TypeLeague.HIGH_SCHOOL: periodTrainingCoef += (float)player.Stamina_Potential * 2 / 3; break;
                    case TypeLeague.UNIVERSITY: periodTrainingCoef += (float)player.Stamina_Potential * 1 / 3; break;
                }
                if (periodTrainingCoef > (float)player.Stamina)
                {
                    sqlTrainingResult = new SqlTrainingResult();
                    sqlTrainingResult.TypeTrainingResult = TypeTrainingResult.STAMINA;
                    sqlTrainingResult.IdPlayer = player.Id;
                    sqlTrainingResult.Value = UpgradeCharacteristic(player, ref player.StaminaField, periodTrainingCoef, influence, boost, conditions, typeLeague);
                    sqlTrainingResult.RegisValue = player.Stamina;
                    sqlTrainingResult.Id = (ulong)trainingResult.Data.Count;
                    trainingResult.Add(sqlTrainingResult);
                }
                // All selected players are cached, whether or not any of the six stats moved.
                if (!playerTrain.Data.ContainsKey(player.Id))
                {
                    playerTrain.Add(player);
                }
            }
            return true;
        }

        /// <summary>
        /// Only players returned by InitPlayerToTrain get a modifier row, so players who drop out
        /// today through an injury roll are skipped. Any failed insert stops the session.
        /// </summary>
        private static bool RecoveryTraining(SqlDictionary<SqlPlayerAllFieldJoin> playerTrain, TypeDay week, SqlTraining training, float conditions, float efficiency, TypeLeague typeLeague, Dictionary<ulong, bool> injuredPlayers, Random rand, SqlHandler sqlHandler)
        {
            List<SqlPlayerAllFieldJoin> players = InitPlayerToTrain(playerTrain, week, training, injuredPlayers, typeLeague, rand, sqlHandler);
            if (players == null)
            {
                return false;
            }
            foreach (SqlPlayerAllFieldJoin player in players)
            {
                // Each selected player gets one MORAL match modifier row per Recovery session.
                if (!MatchModifierTraining((uint)training.IdTeam, player.Id, TypeMatchModifier.MORAL, sqlHandler))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Writes one STAMINA modifier row for each selected player in the training's groups. It
        /// returns false on the first insert that fails.
        /// </summary>
        private static bool StaminaTraining(SqlDictionary<SqlPlayerAllFieldJoin> playerTrain, TypeDay week, SqlTraining training, float conditions, float efficiency, TypeLeague typeLeague, Dictionary<ulong, bool> injuredPlayers, Random rand, SqlHandler sqlHandler)
        {
            List<SqlPlayerAllFieldJoin> players = InitPlayerToTrain(playerTrain, week, training, injuredPlayers, typeLeague, rand, sqlHandler);
            if (players == null)
            {
                return false;
            }
            foreach (SqlPlayerAllFieldJoin player in players)
            {
                if (!MatchModifierTraining((uint)training.IdTeam, player.Id, TypeMatchModifier.STAMINA, sqlHandler))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Only runs player selection, so its one effect is the injury roll and any injury rows
        /// that roll records.
        /// </summary>
        private static bool ChallengeTraining(SqlDictionary<SqlPlayerAllFieldJoin> playerTrain, TypeDay week, SqlTraining training, float conditions, float efficiency, TypeLeague typeLeague, Dictionary<ulong, bool> injuredPlayers, Random rand, SqlHandler sqlHandler)
        {
            List<SqlPlayerAllFieldJoin> players = InitPlayerToTrain(playerTrain, week, training, injuredPlayers, typeLeague, rand, sqlHandler);
            if (players == null)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Raises each eligible player's knowledge of training.IdGame and adds one game result row
        /// per player. The players come from the whole team rather than one group, and they are
        /// rolled for injury like in other sessions.
        /// </summary>
        private static bool GameTraining(SqlDictionary<SqlPlayerAllFieldJoin> playerTrain, TypeDay week, SqlDictionaryTrainingGameResult trainingGameResult, SqlDictionaryPlayerGameKnowledge playerGameKnowledge, SqlDictionaryPlayerGameKnowledge playerGameKnowledgeUpdate, SqlTraining training, float conditions, float efficiency, TypeLeague typeLeague, Dictionary<ulong, bool> injuredPlayers, Random rand, SqlHandler sqlHandler)
        {
            // Get all players
            SqlFilterPlayerJoin filterPlayerJoin = new SqlFilterPlayerJoin()
            {
                IdTeam = training.IdTeam,
                RefuseToPlay = false,
                SuspensionNotNull = false
            };
            SqlTablePlayerAllFieldJoin sqlTablePlayerAllFieldJoin = new SqlTablePlayerAllFieldJoin();
            sqlTablePlayerAllFieldJoin.AddJoin<SqlJoinPlayerMore>(new SqlJoinPlayerMore());
            sqlTablePlayerAllFieldJoin.AddJoin<SqlJoinPlayerGroup>(new SqlJoinPlayerGroup());
            sqlTablePlayerAllFieldJoin.AddJoin<SqlJoinPlayerInjury>(new SqlJoinPlayerInjury());
            sqlTablePlayerAllFieldJoin.AddJoin<SqlJoinPlayerSuspension>(new SqlJoinPlayerSuspension());
            SqlDictionary<SqlPlayerAllFieldJoin> players = SqlQuery.Select<SqlDictionary<SqlPlayerAllFieldJoin>>(sqlTablePlayerAllFieldJoin, filterPlayerJoin, sqlHandler);
            if (!players.StatusInfoValue.Status)
            {
                return false;
            }

            SqlFilterPlayerGameKnowledge filterKnowledge = new SqlFilterPlayerGameKnowledge();
            filterKnowledge.IdGame = (uint?)training.IdGame;

            foreach (SqlPlayerAllFieldJoin player in players.DataList)
            {
                // Offensive fits skip the HC_ON, HC_OFF and GM groups, defensive fits skip the
                // groups in the range described below, and special-team fits keep every player.
                switch (training.TypeTraining)
                {
                    case TypeTraining.OFFENSIVE_GAME_FIT:
                        if (player.TypePlayerGroup == TypePlayerGroup.HC_ON
                            || player.TypePlayerGroup == TypePlayerGroup.HC_OFF
                            || player.TypePlayerGroup == TypePlayerGroup.GM)
                        {
                            continue;
                        }
                        break;

                    case TypeTraining.DEFENSIVE_GAME_FIT:
                        // BloodGame excludes groups strictly between TYPE_PLAYERGROUPE_UNDEFINED and HC_ON. This
                        // depends on the enum order of TypePlayerGroup.
                        if (player.TypePlayerGroup > TypePlayerGroup.TYPE_PLAYERGROUPE_UNDEFINED
                            && player.TypePlayerGroup < TypePlayerGroup.HC_ON)
                        {
                            continue;
                        }
                        break;
                }

                SqlPlayerInjury injury = player.GetJoin<SqlPlayerInjury>();
                // Players with an injury marked TimeOff are skipped without a roll. Unlike
                // InitPlayerToTrain, this loop does not look at Signed.
                if (injury == null || !(bool)injury.TimeOff)
                {
                    switch (ProcessPlayerInjury(playerTrain, week, player, injuredPlayers, typeLeague, rand, sqlHandler))
                    {
                        case PlayerInjuriesTest.Failed: continue;
                        case PlayerInjuriesTest.Error: return false;
                        case PlayerInjuriesTest.Success: break;
                    }

                    float influence = EvalInfluence(player, efficiency, typeLeague);
                    float trainingPoint = 0;
                    float experience = 0;

                    filterKnowledge.IdPlayer = player.Id;

                    // Looks for the knowledge row first among rows created this run, then among
                    // rows loaded for update, and only then in the database. Repeated game-fit
                    // sessions therefore keep adding to the same object.
                    SqlPlayerGameKnowledge sqlPlayerKnoledge = playerGameKnowledge.DataList.FirstOrDefault(obj => obj.IdGame == filterKnowledge.IdGame && obj.IdPlayer == filterKnowledge.IdPlayer);
                    if (sqlPlayerKnoledge == null)
                    {
                        sqlPlayerKnoledge = playerGameKnowledgeUpdate.DataList.FirstOrDefault(obj => obj.IdGame == filterKnowledge.IdGame && obj.IdPlayer == filterKnowledge.IdPlayer);
                    }

                    if (sqlPlayerKnoledge == null)
                    {
                        sqlPlayerKnoledge = SqlQuery.SelectUnique<SqlPlayerGameKnowledge, SqlTablePlayerGameKnowledge>(filterKnowledge, sqlHandler);
                        if (sqlPlayerKnoledge != null)
                        {
                            // A row found in the database joins the update list, so later sessions
                            // find it in memory and its final value is written once.
                            playerGameKnowledgeUpdate.Add(sqlPlayerKnoledge);
                        }
                    }

                    if (sqlPlayerKnoledge != null)
                    {
                        // Gains a fifth of the remaining gap to 100, scaled by influence ×
                        // conditions / 100. With Knowledge 50, influence 1.0 and conditions 100,
                        // the gain is 10 and Knowledge becomes 60. The result is capped at 99.
                        trainingPoint = ((100 - (float)sqlPlayerKnoledge.Knowledge) / 5) * (influence * conditions) / 100;
                        sqlPlayerKnoledge.Knowledge = Math.Min(99, (float)sqlPlayerKnoledge.Knowledge + trainingPoint);
                        experience = (float)sqlPlayerKnoledge.Knowledge;
                    }
                    else
                    {
                        SqlPlayerGameKnowledge sqlKnowledge = new SqlPlayerGameKnowledge();
                        sqlKnowledge.IdPlayer = player.Id;
                        sqlKnowledge.IdGame = training.IdGame;
                        // A first session starts from 19.8 scaled the same way. Influence 2.2 with
                        // conditions 80 gives 19.8 × 176 / 100 ≈ 34.85.
                        trainingPoint = 19.8f * (influence * conditions) / 100;
                        sqlKnowledge.Knowledge = trainingPoint;
                        experience = (float)sqlKnowledge.Knowledge;
                        // New knowledge ids count from 0 in order of creation, and these rows are
                        // inserted as they are at the end of ProcessTraining.
                        sqlKnowledge.Id = (ulong)playerGameKnowledge.Data.Count;
                        playerGameKnowledge.Add(sqlKnowledge);
                    }

                    // Value holds this session's gain and RegisValue the knowledge reached after
                    // it.
                    SqlTrainingGameResult sqlTrainingGameResult = new SqlTrainingGameResult();
                    sqlTrainingGameResult.IdPlayer = player.Id;
                    sqlTrainingGameResult.IdGame = (uint?)training.IdGame;
                    sqlTrainingGameResult.Value = trainingPoint;
                    sqlTrainingGameResult.RegisValue = experience;
                    sqlTrainingGameResult.Id = (ulong)trainingGameResult.Data.Count;
                    trainingGameResult.Add(sqlTrainingGameResult);

                }
            }
            return true;
        }

        #endregion Process Training

        #region Clear Tables

        /// <summary>
        /// Deletes queued training rows only for teams with IdOwner 0 in the world and league. Rows
        /// of other teams stay. It stops at the first delete that fails.
        /// </summary>
        public static bool ClearTableTraining(ulong idWorld, TypeLeague typeLeague, SqlHandler sqlHandler)
        {
            SqlFilterTeam filterTeam = new SqlFilterTeam();
            filterTeam.IdWorld = idWorld;
            filterTeam.League = typeLeague;

            SqlDictionaryTeam teams = SqlQuery.Select<SqlTableTeam, SqlDictionaryTeam>(filterTeam, sqlHandler);
            if (!teams.StatusInfoValue.Status)
            {
                return false;
            }

            foreach (SqlTeam team in teams.DataList)
            {
                if (team.IdOwner == 0)
                {
                    if (!SqlQuery.Delete<SqlTableTraining>(new SqlFilterTraining()
                    { IdTeam = (uint)team.Id }, sqlHandler).Status)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Hands the clearing of training result rows for the world and league to the table class,
        /// and returns its result.
        /// </summary>
        public static bool ClearTableTrainingResult(ulong idWorld, TypeLeague typeLeague, SqlHandler sqlHandler)
        {
            SqlTableTrainingResult table = new SqlTableTrainingResult(sqlHandler);
            return table.ClearTable(idWorld, typeLeague);
        }

        /// <summary>
        /// Hands the clearing of game training result rows for the world and league to the table
        /// class.
        /// </summary>
        public static bool ClearTableTrainingGameResult(ulong idWorld, TypeLeague typeLeague, SqlHandler sqlHandler)
        {
            SqlTableTrainingGameResult table = new SqlTableTrainingGameResult(sqlHandler);
            return table.ClearTable(idWorld, typeLeague);
        }

        /// <summary>
        /// Hands the clearing of player-level match modifier rows for the world and league to the
        /// table class.
        /// </summary>
        public static bool ClearTableInfoPlayerMatchModifier(ulong idWorld, TypeLeague typeLeague, SqlHandler sqlHandler)
        {
            SqlTableInfoPlayerMatchModifier table = new SqlTableInfoPlayerMatchModifier(sqlHandler);
            return table.ClearTable(idWorld, typeLeague);
        }

        /// <summary>
        /// Hands the clearing of team-level match modifier rows for the world and league to the
        /// table class.
        /// </summary>
        public static bool ClearTableInfoTeamMatchModifier(ulong idWorld, TypeLeague typeLeague, SqlHandler sqlHandler)
        {
            SqlTableInfoTeamMatchModifier table = new SqlTableInfoTeamMatchModifier(sqlHandler);
            return table.ClearTable(idWorld, typeLeague);
        }

        #endregion Clear Tables
        
        /// <summary>
        /// Outcome of ProcessPlayerInjury. Callers skip the player on Failed and abort the whole
        /// session on Error.
        /// </summary>
        private enum PlayerInjuriesTest
        {
            Success,
            Failed,
            Error
        }
        
        /// <summary>
        /// One set of assistant, HC and GM bonus types copied from a team row. ProcessTraining
        /// keeps two of them per team and compares them to the types derived from a game's
        /// formation.
        /// </summary>
        private class FormationBonus
        {
            public TypeBonusAssitant BonusAssist;
            public TypeBonusHC BonusHC;
            public TypeBonusGM BonusGM;
        }
    }
}
