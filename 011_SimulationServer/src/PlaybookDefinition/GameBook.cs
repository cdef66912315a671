/*
 * Indexes every game loaded from the database by class, formation, receiver count and
 * general/specific type, then picks a game for a play situation. GetGame scores the stored
 * criteria against the situation and averages the best-matching game plans into one set of
 * tendencies. It then draws game classes from those tendencies with the shared Rand and ranks
 * games by weighted class overlap. The ranked games are narrowed to the team's own list and, for
 * defense, to the receiver count nearest the chosen attack game, and one is picked at random. If
 * that yields nothing, a random team game of the requested type is taken instead. The two
 * CheckPurchase methods prune a team's plans, criteria and playbook in place when its owner lacks
 * the matching purchase option.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Server.Sql;
using Server.Sql.FullObject;
using Server.Sql.Join;
using Server.Sql.Object;
using SimulationServer.Randomize;
using Tool.Purchase;

namespace SimulationServer.PlaybookDefinition
{
    public class GameBook
    {
        /// <summary>
        /// Highest receiver count that is indexed. The receiver buckets run from 0 through 5
        /// inclusive, and GetListGameBest skips any shifted count outside that range.
        /// </summary>
        private readonly int MAX_RECEIVER_COUNT = 5;

        /// <summary>
        /// Game ids per class, kept only for classes ordered before DEFAULT_GAME. GetFitGame reads
        /// these buckets to score games against the drawn classes.
        /// </summary>
        private Dictionary<TypeGameClass, List<ulong>> _dicGameClass;
        /// <summary>
        /// Game ids by general type (ATTACK or DEFENSE), then by specific type. GetGame's fallback
        /// draws from here when the tendency-based pick finds nothing.
        /// </summary>
        private Dictionary<TypeGameGeneral, Dictionary<TypeGameSpecific, List<ulong>>> _dicGameType;
        /// <summary>
        /// Game ids per formation, filled from each game's formation list.
        /// </summary>
        private Dictionary<TypeFormation, List<ulong>> _dicFormation;

        /// <summary>
        /// Game ids grouped by receiver count, used to find games at or near a given count.
        /// </summary>
        private Dictionary<int, List<ulong>> _dicReceiverCount;
        /// <summary>
        /// Reverse map from game id to receiver count, so the defense branch of GetGame can read
        /// the count of the attack game already chosen.
        /// </summary>
        private Dictionary<ulong, int> _dicIdReceiver;

        /// <summary>
        /// Single random source shared by every draw here: the class tendencies, the special-play
        /// roll and the final pick among candidate games.
        /// </summary>
        private Rand _random;

        /// <summary>
        /// Ids of games tagged ADVANCED. A team list holding any of them triggers the reset in
        /// CheckPurchasePlaybook.
        /// </summary>
        private List<ulong> _advancedGame;
        /// <summary>
        /// Ids of games tagged DEFAULT_GAME, used as the replacement playbook for teams without the
        /// playbook option.
        /// </summary>
        private List<ulong> _defaultGame;

        /// <summary>
        /// Loads all games with one join query and builds every index. All buckets are created
        /// empty first, so a later lookup by key finds a list even for a class, formation or count
        /// that has no games.
        /// </summary>
        public GameBook(Rand random, SqlHandler sqlHandler)
        {
            _random = random;

            // Get all game
            SqlDictionaryFullGame sqlFullGame = SqlQuery.Select<SqlJoinGame, SqlDictionaryFullGame>(sqlHandler);

            // Create all dictionary
            _dicGameClass = new Dictionary<TypeGameClass, List<ulong>>();
            // Buckets are made only for classes ordered before DEFAULT_GAME, and the constructor fills
            // only those.
            for (TypeGameClass i = 0; i < TypeGameClass.DEFAULT_GAME; ++i)
            {
                _dicGameClass.Add(i, new List<ulong>());
            }
            _dicFormation = new Dictionary<TypeFormation, List<ulong>>();
            // Formation buckets cover Empty up to but not including Goalline.
            for (TypeFormation i = TypeFormation.Empty; i < TypeFormation.Goalline; ++i)
            {
                _dicFormation.Add(i, new List<ulong>());
            }
            _dicReceiverCount = new Dictionary<int, List<ulong>>();
            // The inclusive bound gives six buckets, one for each count from 0 to 5 receivers.
            for (int i = 0; i <= MAX_RECEIVER_COUNT; ++i)
            {
                _dicReceiverCount.Add(i, new List<ulong>());
            }
            _dicGameType = new Dictionary<TypeGameGeneral, Dictionary<TypeGameSpecific, List<ulong>>>();
            // Every general type from ATTACK to DEFENSE gets a full set of specific-type lists
            // from NORMAL to FIELD_GOAL, so _dicGameType[g][s] exists for each pair in those
            // ranges.
            for (TypeGameGeneral i = TypeGameGeneral.ATTACK; i <= TypeGameGeneral.DEFENSE; ++i)
            {
                _dicGameType.Add(i, new Dictionary<TypeGameSpecific, List<ulong>>());
                for (TypeGameSpecific j = TypeGameSpecific.NORMAL; j <= TypeGameSpecific.FIELD_GOAL; ++ j )
                {
                    _dicGameType[i].Add(j, new List<ulong>());
                }
            }
            _defaultGame = new List<ulong>();
            _advancedGame = new List<ulong>();
            _dicIdReceiver = new Dictionary<ulong, int>();

            // Fill dictionary
            foreach (SqlFullGame fullGame in sqlFullGame.Data.Values)
            {
                // Game Class
                foreach (TypeGameClass i in fullGame.ListGameClass)
                {
                    // DEFAULT_GAME and ADVANCED are kept out of the class buckets and go into their own
                    // lists, which the purchase checks use.
                    if (i < TypeGameClass.DEFAULT_GAME)
                    {
                        _dicGameClass[i].Add(fullGame.Id);
                    }
                    else
                    {
                        // A class at or past DEFAULT_GAME that is neither DEFAULT_GAME nor
                        // ADVANCED falls through both checks and is not indexed anywhere.
                        if (i == TypeGameClass.DEFAULT_GAME)
                        {
                            _defaultGame.Add(fullGame.Id);
                        }
                        if (i == TypeGameClass.ADVANCED)
                        {
                            _advancedGame.Add(fullGame.Id);
                        }
                    }
                }

                // Game Formation
                foreach (TypeFormation i in fullGame.ListFormation)
                {
                    // A game goes into every formation bucket it lists, so one id can sit in
                    // several buckets.
                    _dicFormation[i].Add(fullGame.Id);
                }

                // Game Receiver
                _dicReceiverCount[fullGame.ReceiverCount].Add(fullGame.Id);
                // Each game has exactly one receiver count, so it is indexed both by count and by
                // id.
                _dicIdReceiver.Add(fullGame.Id, fullGame.ReceiverCount);

                // Game type
                _dicGameType[fullGame.TypeGameGeneral][fullGame.TypeGameSpecific].Add(fullGame.Id);
            }
        }

        /// <summary>
        /// Verify if the team type can purchase playbook special plan
        /// </summary>
        /// <param name="sqlTeam"> Team</param>
        /// <param name="sqlHandler">Sql </param>
        public void CheckPurchaseGamePlan(
            SqlTeam sqlTeam,
            SqlHandler sqlHandler,
            SqlDictionaryGamePlanCriteria sqlDicCriteriaOff,
            SqlDictionaryGamePlanOffensive sqlDicPlanOff,
            SqlDictionaryGamePlanCriteria sqlDicCriteriaDef,
            SqlDictionaryGamePlanDefensive sqlDicPlanDef,
            SqlDictionaryGamePlanCriteria sqlDicCriteriaSpe,
            SqlDictionaryGamePlanSpecial sqlDicPlanSpe)
        {
            // An owner with the game-plan option keeps every plan. Otherwise the offensive,
            // defensive and special pairs are pruned in turn, and each prune is independent of the
            // others.
            if (PurchaseCheck.Instance.IsGamePlanOption(sqlTeam.IdOwner.Value, sqlHandler))
            {
                return;
            }

            CheckPlan(sqlDicCriteriaOff, sqlDicPlanOff);

            CheckPlan(sqlDicCriteriaDef, sqlDicPlanDef);

            CheckPlan(sqlDicCriteriaSpe, sqlDicPlanSpe);
        }

        /// <summary>
        /// Prunes a plan dictionary and its criteria dictionary in place, so the change is seen by
        /// whoever holds these dictionaries.
        /// </summary>
        private void CheckPlan<T>(SqlDictionaryGamePlanCriteria dicCriteria, SqlDictionary<T> dicPlan) where T : SqlGamePlan
        {
            // A team without the game-plan option keeps only the plans attached to the all-NONE
            // default criterion. If there are no criteria, or no default criterion, nothing is
            // removed.
            if (dicCriteria.Data.Count > 0)
            {
                // The default criterion is the one whose six situation fields all compare equal to
                // 0. If several qualify, FirstOrDefault takes the first one the dictionary yields.
                SqlGamePlanCriteria defaultCriteria = dicCriteria.Data.Values.Where(item => item.TypeAttempt == 0 && item.TypeClock == 0 && item.TypeFormation == 0 && item.TypePosition == 0 && item.TypeScore == 0 && item.TypeYardToCover == 0).FirstOrDefault();
                if (defaultCriteria != null)
                {
                    // The query is materialized with ToList before anything is removed, because
                    // removing from dicPlan while Where is still enumerating it would throw. Plans
                    // with no criterion id are removed as well.
                    List<T> listPlanToRemove = dicPlan.Data.Values.Where(item => item.IdCriteria != defaultCriteria.Id || !item.IdCriteria.HasValue).ToList();
                    foreach (T offPlan in listPlanToRemove)
                    {
                        SqlGamePlan sqlDefPlan = (SqlGamePlan)offPlan;
                        dicPlan.Remove(sqlDefPlan);
                        if (sqlDefPlan.IdCriteria.HasValue)
                        {
                            // The criterion of each removed plan is dropped too. The default
                            // criterion survives, because plans that point at it are never in the
                            // remove list.
                            dicCriteria.Data.Remove(sqlDefPlan.IdCriteria.Value);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Verify if the team type can purchase playbook special plan
        /// </summary>
        /// <param name="sqlTeam"> Team</param>
        /// <param name="sqlHandler">Sql </param>
        /// <param name="listGame">Default or all  dictionary to set depending the team purchase option type </param>
        /// <remarks>If + remove normal/option games in the referenced  listGame
        ///          Else nothing </remarks>
        public void CheckPurchasePlaybook(SqlTeam sqlTeam, SqlHandler sqlHandler, ref List<ulong> listGame)
        {
            // Shop information
            if (PurchaseCheck.Instance.IsPlaybookOption(sqlTeam.IdOwner.Value, sqlHandler))
            {
                // An owner with the playbook option keeps the team list untouched.
                return;
            }

            bool purchase = false;
            // List.Contains is a linear scan, so this check costs about the team list length times
            // the number of advanced games.
            foreach (ulong id in listGame)
            {
                // If the team's list holds any ADVANCED game and the team lacks the playbook
                // option, the list is replaced entirely with the DEFAULT_GAME games.
                if (_advancedGame.Contains(id))
                {
                    purchase = true;
                    break;
                }
            }

            // Remove non-opiton game
            if (purchase)
            {
                // The result is a new list that shares no storage with _defaultGame, so later
                // edits by the caller leave the index intact.
                ulong[] allGame = _defaultGame.ToArray().Clone() as ulong[];
                // Clear empties the list object the caller passed in, and the assignment then
                // points the caller's ref variable at the fresh copy. Any other reference to the
                // old object now sees it empty.
                listGame.Clear();
                listGame = allGame.ToList<ulong>();
            }
        }

        /// <summary>
        /// Returns a game id from listIdGame for the requested type. For the Undefined specific
        /// type it instead returns 1 when IsSpecialPlay rolls true, and 0 otherwise.
        /// sqlDictionaryGamePlan is cast to the plan type of the branch taken, so it must match
        /// typeGameGeneral. idGameAttackSelected is read only for DEFENSE with NORMAL, and there it
        /// must be a loaded game id or the lookup throws KeyNotFoundException.
        /// </summary>
        public ulong GetGame(SqlGamePlanCriteria sqlCriteriaSource, TypeGameGeneral typeGameGeneral, TypeGameSpecific typeGameSpecific,
            SqlDictionaryGamePlanCriteria sqlDicCriteria, List<ulong> listIdGame, SqlDictionary sqlDictionaryGamePlan, int idGameAttackSelected)
        {
            // Get best game
            ulong resultGame = 0;
            // Ids of the criteria tied for the best match with the situation. An empty list means
            // no plan applies, and the branches below fall back to a fresh plan.
            List<ulong> listIdMerge = GetListCriteria(sqlCriteriaSource, sqlDicCriteria);

            List<TypeGameClass> listGameClass = null;
            List<TypeFormation> listFormation = new List<TypeFormation>();
            // A value of -1 tells GetListGameBest to skip receiver filtering; only the defense
            // branch sets a real count.
            int receiverCount = -1;

            // Only NORMAL and Undefined (the fake-kick query) requests use the plan tendencies.
            // Any other specific type leaves listGameClass null and goes straight to the random
            // fallback.
            if (typeGameSpecific == TypeGameSpecific.NORMAL)
            {
                switch (typeGameGeneral)
                {
                    case TypeGameGeneral.ATTACK:
                        SqlGamePlanOffensive sqlPlanOffense = null;
                        if (listIdMerge.Count > 0)
                        {
                            SqlDictionaryGamePlanOffensive sqlDicPlanOffense = (SqlDictionaryGamePlanOffensive)sqlDictionaryGamePlan;
                            // Averages all plans tied for the best criterion match into one plan.
                            // Null comes back when none of the plans references those criteria.
                            sqlPlanOffense = GetMergePlanOffense(sqlDicPlanOffense, listIdMerge);
                        }
                        if (sqlPlanOffense == null)
                        {
                            // With no matching plan, a fresh plan carrying its type's default
                            // values drives the class draw.
                            sqlPlanOffense = new SqlGamePlanOffensive();
                        }
                        listGameClass = GetGameClassOffense(sqlPlanOffense);
                        listFormation = sqlPlanOffense.ListFormation;
                        break;

                    case TypeGameGeneral.DEFENSE:
                        SqlGamePlanDefensive sqlPlanDef = null;
                        if (listIdMerge.Count > 0)
                        {
                            SqlDictionaryGamePlanDefensive sqlDicPlanDef = (SqlDictionaryGamePlanDefensive)sqlDictionaryGamePlan;
                            sqlPlanDef = GetMergePlanDefense(sqlDicPlanDef, listIdMerge);
                        }
                        if (sqlPlanDef == null)
                        {
                            sqlPlanDef = new SqlGamePlanDefensive();
                        }
                        listGameClass = GetGameClassDefense(sqlPlanDef);
                        listFormation = sqlPlanDef.ListFormation;

                        // Looks up the receiver count of the attack game already chosen, so the
                        // defensive pick can match it. The cast turns the int id into the ulong
                        // key.
                        receiverCount = _dicIdReceiver[(ulong)idGameAttackSelected];

                        break;

                    default:
                        break;
                }
            }
            else if(typeGameSpecific == TypeGameSpecific.Undefined)
            {
                SqlGamePlanSpecial sqlPlanSpecial = null;
                if (listIdMerge.Count > 0)
                {
                    SqlDictionaryGamePlanSpecial sqlDicPlanSpe = (SqlDictionaryGamePlanSpecial)sqlDictionaryGamePlan;
                    sqlPlanSpecial = GetMergePlanSpecial(sqlDicPlanSpe, listIdMerge);
                }
                if (sqlPlanSpecial == null)
                {
                    sqlPlanSpecial = new SqlGamePlanSpecial();
                }

                // Only the roll decides in this branch; the team list and the game indexes are not
                // consulted.
                if (IsSpecialPlay(sqlPlanSpecial))
                {
                    return 1;
                }

                return 0;
            }

            if (listGameClass != null)
            {
                // Example: drawn classes PASS and HB score game A, which has both, at 11, and game
                // B, which has only PASS, at 10. If the team owns A, only A survives
                // GetListGameBoth.
                List<KeyValuePair<ulong, int>> listGameFit = GetFitGame(listGameClass);
                List<ulong> listGameMerge = GetListGameBoth(listIdGame, listGameFit);
                // For defense this narrows the tied best games by receiver count; for attack
                // receiverCount is -1, so the list passes through unchanged.
                List<ulong> listGameBest = GetListGameBest(listGameMerge, listFormation, receiverCount);
                if (listGameBest.Count > 0)
                {
                    // Picks one of the remaining tied games at random. If the list is empty,
                    // resultGame stays 0 and the fallback below runs.
                    resultGame = listGameBest[_random.RandClamped(listGameBest.Count)];
                }
            }

            // If no best game
            if (resultGame == 0)
            {
                // The fallback ignores tendencies, so any team game of the requested general and
                // specific type can be chosen. It is also the only path for specific types other
                // than NORMAL and Undefined.
                List<ulong> listGameSpecific = _dicGameType[typeGameGeneral][typeGameSpecific];
                List<ulong> listGameMerge = GetMergeList(listGameSpecific, listIdGame);
                if (listGameMerge.Count == 0)
                {
                    // An empty intersection throws instead of returning, so the team list must
                    // hold at least one game of each type it is asked for.
                    throw new Exception("Not enough game in playbook " + typeGameGeneral + " " + typeGameSpecific);
                }
                resultGame = listGameMerge[_random.RandClamped(listGameMerge.Count)];
            }

            return resultGame;
        }

        /// <summary>
        /// Keeps ids in the order of listSpecific and drops any that listTeam lacks, so the result
        /// is the requested type's games that the team owns.
        /// </summary>
        private List<ulong> GetMergeList(List<ulong> listSpecific, List<ulong> listTeam)
        {
            List<ulong> listResult = new List<ulong>();
            foreach (ulong id in listSpecific)
            {
                if (listTeam.Contains(id))
                {
                    listResult.Add(id);
                }
            }
            return listResult;
        }

        /// <summary>
        /// Averages every plan whose criterion is in listIdCriteria, using integer division that
        /// truncates: PassVsRun values of 60 and 75 give 135 / 2 = 67. Formations of all matching
        /// plans are collected, with Empty skipped and repeats kept.
        /// </summary>
        private SqlGamePlanOffensive GetMergePlanOffense(SqlDictionaryGamePlanOffensive sqlDicPlan, List<ulong> listIdCriteria)
        {
            // Parameter
            SqlGamePlanOffensive sqlGamePlan = new SqlGamePlanOffensive();
            int count = 0;
            int passVsRun = 0;
            int rbVsFb = 0;
            int shortVsMiddleLog = 0;
            int tackleVsLine = 0;
            int blockVsTrace = 0;
            int directVsFeint = 0;

            sqlGamePlan.ListFormation = new List<TypeFormation>();

            // Run thought all plan
            foreach (SqlGamePlanOffensive sqlPlan in sqlDicPlan.Data.Values)
            {
                if (listIdCriteria.Contains(sqlPlan.IdCriteria.Value))
                {
                    count++;
                    passVsRun += sqlPlan.PassVsRun.Value;
                    rbVsFb += sqlPlan.RbVSFb.Value;
                    shortVsMiddleLog += sqlPlan.ShortVsMiddleLong.Value;
                    tackleVsLine += sqlPlan.TackleVsLine.Value;
                    blockVsTrace += sqlPlan.BlockVSTrace.Value;
                    directVsFeint += sqlPlan.DirectVsFeint.Value;
                    if (sqlPlan.TypeFormation.Value != TypeFormation.Empty)
                    {
                        sqlGamePlan.ListFormation.Add(sqlPlan.TypeFormation.Value);
                    }
                }
            }

            // Calculate
            if (count > 0)
            {
                sqlGamePlan.PassVsRun = (byte)(passVsRun / count);
                sqlGamePlan.RbVSFb = (byte)(rbVsFb / count);
                sqlGamePlan.ShortVsMiddleLong = (byte)(shortVsMiddleLog / count);
                sqlGamePlan.TackleVsLine = (byte)(tackleVsLine / count);
                sqlGamePlan.BlockVSTrace = (byte)(blockVsTrace / count);
                sqlGamePlan.DirectVsFeint = (byte)(directVsFeint / count);

                return sqlGamePlan;
            }
            return null;
        }

        /// <summary>
        /// Same averaging as the offensive merge, applied to the six defensive tendencies, with
        /// formations collected the same way.
        /// </summary>
        private SqlGamePlanDefensive GetMergePlanDefense(SqlDictionaryGamePlanDefensive sqlDicPlan, List<ulong> listIdCriteria)
        {
            // Parameter
            SqlGamePlanDefensive sqlGamePlan = new SqlGamePlanDefensive();
            int count = 0;
            int dbBlitzVsLbBlitz = 0;
            int dlGapCVsDlRush = 0;
            int manBumpVsManShader = 0;
            int withoutBlitzVsWith = 0;
            int zoneBlitzVsLbCover = 0;
            int zoneCoverVsManCover = 0;

            sqlGamePlan.ListFormation = new List<TypeFormation>();

            // Run thought all plan
            foreach (SqlGamePlanDefensive sqlPlan in sqlDicPlan.Data.Values)
            {
                if (listIdCriteria.Contains(sqlPlan.IdCriteria.Value))
                {
                    count++;
                    dbBlitzVsLbBlitz += sqlPlan.DbBlitzVsLbBlitz.Value;
                    dlGapCVsDlRush += sqlPlan.DlGapCVsDlRush.Value;
                    manBumpVsManShader += sqlPlan.ManBumpVsManShader.Value;
                    withoutBlitzVsWith += sqlPlan.WithoutBlitzVsWith.Value;
                    zoneBlitzVsLbCover += sqlPlan.ZoneBlitzVsLbCover.Value;
                    zoneCoverVsManCover += sqlPlan.ZoneCoverVsManCover.Value;
                    if (sqlPlan.TypeFormation.Value != TypeFormation.Empty)
                    {
                        sqlGamePlan.ListFormation.Add(sqlPlan.TypeFormation.Value);
                    }
                }
            }

            // Calculate
            if (count > 0)
            {
                sqlGamePlan.DbBlitzVsLbBlitz = (byte)(dbBlitzVsLbBlitz / count);
                sqlGamePlan.DlGapCVsDlRush = (byte)(dlGapCVsDlRush / count);
                sqlGamePlan.ManBumpVsManShader = (byte)(manBumpVsManShader / count);
                sqlGamePlan.WithoutBlitzVsWith = (byte)(withoutBlitzVsWith / count);
                sqlGamePlan.ZoneBlitzVsLbCover = (byte)(zoneBlitzVsLbCover / count);
                sqlGamePlan.ZoneCoverVsManCover = (byte)(zoneCoverVsManCover / count);

                return sqlGamePlan;
            }
            return null;
        }


        /// <summary>
        /// Returns the first special plan whose criterion id has a value equal to 0, or null if
        /// there is none.
        /// </summary>
        private SqlGamePlanSpecial GetDefaultPlanSpecial(SqlDictionaryGamePlanSpecial sqlDicPlan)
        {
            foreach (SqlGamePlanSpecial sqlPlan in sqlDicPlan.Data.Values)
            {
                if (sqlPlan.IdCriteria == 0 && sqlPlan.IdCriteria.HasValue)
                {
                    return sqlPlan;
                }
            }
            return null;
        }

        /// <summary>
        /// Only PlayVsKick is averaged. Example: values 30, 50 and 71 give 151 / 3 = 50. Returns
        /// null when no plan matches.
        /// </summary>
        private SqlGamePlanSpecial GetMergePlanSpecial(SqlDictionaryGamePlanSpecial sqlDicPlan, List<ulong> listIdCriteria)
        {
            // Parameter
            int count = 0;
            int playVsKick = 0;

            // Run thought all plan
            foreach (SqlGamePlanSpecial sqlPlan in sqlDicPlan.Data.Values)
            {
                if (listIdCriteria.Contains(sqlPlan.IdCriteria.Value))
                {

                    count++;
                    playVsKick += sqlPlan.PlayVsKick.Value;
                }
            }

            // Calculate
            if (count > 0)
            {
                return new SqlGamePlanSpecial{ PlayVsKick = (byte)(playVsKick / count)};
            }
            return null;
        }

        /// <summary>
        /// Scores each criterion against the situation and returns the ids of every criterion tied
        /// for the highest score. Example: a criterion that sets only TypeClock, with a matching
        /// clock, scores 1. One that sets TypeClock and TypeScore, both matching, scores 2 and
        /// wins. An all-NONE criterion scores 0 and wins only when nothing more specific matches.
        /// </summary>
        private List<ulong> GetListCriteria(SqlGamePlanCriteria sqlCriteriaSource, SqlDictionaryGamePlanCriteria sqlDicCriteria)
        {
            List<KeyValuePair<ulong, int>> listMatchingCriteria = new List<KeyValuePair<ulong, int>>();
            int count;
            foreach (SqlGamePlanCriteria sqlCriteria in sqlDicCriteria.Data.Values)
            {
                // A criterion field left NONE acts as a wildcard and adds nothing to the score. A
                // set field that differs from the situation rejects the whole criterion, and a set
                // field that matches adds one.
                count = 0;
                if (sqlCriteria.TypeAttempt != TypeAttempt.Empty)
                {
                    if (sqlCriteriaSource.TypeAttempt != sqlCriteria.TypeAttempt)
                    {
                        continue;
                    }
                    else
                    {
                        count++;
                    }
                }
                
                if (sqlCriteria.TypeClock != TypeClock.Empty)
                {
                    if (sqlCriteriaSource.TypeClock != sqlCriteria.TypeClock)
                    {
                        continue;
                    }
                    else
                    {
                        count++;
                    }
                }
                
                if (sqlCriteria.TypeFormation != TypeFormation.Empty)
                {
                    if (sqlCriteriaSource.TypeFormation != sqlCriteria.TypeFormation)
                    {
                        continue;
                    }
                    else
                    {
                        count++;
                    }
                }
                
                if (sqlCriteria.TypePosition != TypePosition.NONE)
                {
                    if (sqlCriteriaSource.TypePosition != sqlCriteria.TypePosition)
                    {
                        continue;
                    }
                    else
                    {
                        count++;
                    }
                }
                
                if (sqlCriteria.TypeScore != TypeScore.NONE)
                {
                    if (sqlCriteriaSource.TypeScore != sqlCriteria.TypeScore)
                    {
                        continue;
                    }
                    else
                    {
                        count++;
                    }
                }
                
                if (sqlCriteria.TypeYardToCover != TypeYardToCover.NONE)
                {
                    if (sqlCriteriaSource.TypeYardToCover != sqlCriteria.TypeYardToCover)
                    {
                        continue;
                    }
                    else
                    {
                        count++;
                    }
                }

                listMatchingCriteria.Add(new KeyValuePair<ulong, int>(sqlCriteria.Id, count));
            }

            // Sorts from highest score, so the tied best criteria come first.
            listMatchingCriteria.Sort((x, y) => y.Value.CompareTo(x.Value));

            // After sort we keep the better match
            {
                List<ulong> listIdCriteria = new List<ulong>();
                // max starts at Int32.MaxValue, so the first entry is always taken; after that the
                // loop stops at the first lower score. Example: scores 3, 3 and 1 return the ids
                // of both 3s. Empty input gives an empty list.
                int max = Int32.MaxValue;
                foreach (KeyValuePair<ulong, int> matchingCriteria in listMatchingCriteria)
                {
                    if (matchingCriteria.Value < max && listIdCriteria.Count > 0)
                    {
                        break;
                    }
                    max = matchingCriteria.Value;
                    listIdCriteria.Add(matchingCriteria.Key);
                }
                return listIdCriteria;
            }
        }

        /// <summary>
        /// Walks the fit list from the highest score and keeps the team's games tied with the first
        /// score the team actually owns. Example: fit (7,21), (9,21), (4,12) with the team owning 9
        /// and 4 gives [9].
        /// </summary>
        private List<ulong> GetListGameBoth(List<ulong> listGameTeam, List<KeyValuePair<ulong, int>> listGameFit)
        {
            List<ulong> listGameResult = new List<ulong>();
            int max = Int32.MaxValue;
            foreach (KeyValuePair<ulong, int> percentGame in listGameFit)
            {
                // The break only takes effect once a game is kept, so top-scoring games the team
                // lacks are skipped and a lower tier can still win.
                if (percentGame.Value < max && listGameResult.Count > 0)
                {
                    break;
                }
                if (listGameTeam.Contains(percentGame.Key))
                {
                    max = percentGame.Value;
                    listGameResult.Add(percentGame.Key);
                }
            }
            return listGameResult;
        }

        // Get the games with the closest receiver count (0 up to 5 receivers)
        private List<ulong> GetListGameBest(List<ulong> listGameSource, List<TypeFormation> listFormation, int iReceiverCount)
        {
            // Type of game without receiver count
            if (iReceiverCount < 0)
            {
                return listGameSource;
            }

            // If no offset finds a game, the source list is returned unchanged, so a non-empty
            // input never comes back empty.
            List<ulong> listGameReceiver = new List<ulong>();
            // Offsets in widening order: the exact count first, then one more before one fewer at
            // each step. For a count of 4 the order is 4, 5, 3, 6 (skipped as above 5), 2, and so
            // on.
            int[] itter = new int[11] { 0, 1, -1, 2, -2, 3, -3, 4, -4, 5, -5 };
            int newReceiverCount;
            List<ulong>GameIdInDictonary; 
            foreach (int i in itter)
            {
                newReceiverCount = iReceiverCount + i;
                if (0 <= newReceiverCount && newReceiverCount <= MAX_RECEIVER_COUNT)
                {
                    GameIdInDictonary = _dicReceiverCount[newReceiverCount];
                    foreach (ulong idGame in listGameSource)
                    {
                        if (GameIdInDictonary.Contains(idGame))
                        {
                            listGameReceiver.Add(idGame);
                        }
                    }
                }

                // Stops at the first offset that yields any game, so every game returned has the
                // same receiver count.
                if (listGameReceiver.Count > 0)
                    break;
            }

            if (listGameReceiver.Count == 0)
                return listGameSource;

            return listGameReceiver;
        }
       
        /// <summary>
        /// Scores each indexed game by the summed weights of the drawn classes it carries, and
        /// returns (id, score) pairs sorted from the highest score. Games with none of the classes
        /// are absent. List.Sort does not keep a fixed order among equal scores.
        /// </summary>
        private List<KeyValuePair<ulong, int>> GetFitGame(List<TypeGameClass> listGameClass)
        {
            // Find the best fit
            Dictionary<ulong, int> dicGame = new Dictionary<ulong,int>();
            int value;
            List<KeyValuePair<ulong, int>> listMatchingType;
            KeyValuePair<ulong, int> percentGame;
            foreach (TypeGameClass typeClass in listGameClass)
            {
                // Pass/run and man/zone coverage classes weigh 10 against 1 for the others, so
                // they dominate the sort. A game in PASS and HBTE_BLOCK scores 11 and beats one
                // matching three minor classes, which scores 3.
                value = 1;
                switch (typeClass)
                {
                    case TypeGameClass.PASS:
                    case TypeGameClass.RUN:
                    case TypeGameClass.MAN:
                    case TypeGameClass.ZONE:
                        value = 10;
                        break;
                    default:
                        break;
                }
                // Only classes below DEFAULT_GAME have buckets. A DEFAULT_GAME or ADVANCED class in the list
                // would throw KeyNotFoundException.
                foreach (ulong id in _dicGameClass[typeClass])
                {
                    if (!dicGame.ContainsKey(id))
                    {
                        dicGame.Add(id, value);
                    }
                    else
                    {
                        dicGame[id] = dicGame[id] + value;
                    }
                }
            }

            // Sort game by score
            {
                listMatchingType = new List<KeyValuePair<ulong, int>>();
                foreach (ulong id in dicGame.Keys)
                {
                    percentGame = new KeyValuePair<ulong, int>(id, dicGame[id]);
                    listMatchingType.Add(percentGame);
                }

                listMatchingType.Sort((x, y) => y.Value.CompareTo(x.Value));
                return listMatchingType;
            }
        }

        /// <summary>
        /// Makes six independent draws, one per offensive tendency, and each draw adds exactly one
        /// class of a pair, so the result always holds six classes. A class wins when the draw
        /// falls below its tendency value, so higher values favour it: a PassVsRun of 70 makes PASS
        /// more likely than RUN.
        /// </summary>
        private List<TypeGameClass> GetGameClassOffense(SqlGamePlanOffensive sqlPlan)
        {
            List<TypeGameClass> listGameClass = new List<TypeGameClass>();

            //PassVsRun
            if (_random.RandClamped(100) < sqlPlan.PassVsRun)
            {
                listGameClass.Add(TypeGameClass.PASS);
            }
            else
            {
                listGameClass.Add(TypeGameClass.RUN);
            }

            //TackleVsLine
            if (_random.RandClamped(100) < sqlPlan.TackleVsLine)
            {
                listGameClass.Add(TypeGameClass.OFF_TACKLE);
            }
            else
            {
                listGameClass.Add(TypeGameClass.LINE);
            }

            //DirectVSFeint
            if (_random.RandClamped(100) < sqlPlan.DirectVsFeint)
            {
                listGameClass.Add(TypeGameClass.DIRECT);
            }
            else
            {
                listGameClass.Add(TypeGameClass.FAKE);
            }

            // RbVSFb
            if (_random.RandClamped(100) < sqlPlan.RbVSFb)
            {
                listGameClass.Add(TypeGameClass.HB);
            }
            else
            {
                listGameClass.Add(TypeGameClass.FB);
            }

            // BlockVSTrace
            if (_random.RandClamped(100) < sqlPlan.BlockVSTrace)
            {
                listGameClass.Add(TypeGameClass.HBTE_BLOCK);
            }
            else
            {
                listGameClass.Add(TypeGameClass.HBTE_PATH);
            }

            // ShortVsMiddleLong
            if (_random.RandClamped(100) < sqlPlan.ShortVsMiddleLong)
            {
                listGameClass.Add(TypeGameClass.PASS_SHORT);
            }
            else
            {
                listGameClass.Add(TypeGameClass.PASS_LONG);
            }

            return listGameClass;
        }

        /// <summary>
        /// Makes three draws the same way as the offensive version, so ZONE or MAN is always one of
        /// the classes and carries weight 10 in GetFitGame.
        /// </summary>
        private List<TypeGameClass> GetGameClassDefense(SqlGamePlanDefensive sqlPlan)
        {
            List<TypeGameClass> listGameClass = new List<TypeGameClass>();

            //WBlitzVsNoBlitz
            if (_random.RandClamped(100) < sqlPlan.WithoutBlitzVsWith)
            {
                listGameClass.Add(TypeGameClass.BLITZ_NO);
            }
            else
            {
                listGameClass.Add(TypeGameClass.BLITZ_YES);
            }

            //DlGapCVsDlRush
            if (_random.RandClamped(100) < sqlPlan.DlGapCVsDlRush)
            {
                listGameClass.Add(TypeGameClass.DL_GAP);
            }
            else
            {
                listGameClass.Add(TypeGameClass.DL_RUSH);
            }

            //ZoneCoverVsManCover
            if (_random.RandClamped(100) < sqlPlan.ZoneCoverVsManCover)
            {
                listGameClass.Add(TypeGameClass.ZONE);
            }
            else
            {
                listGameClass.Add(TypeGameClass.MAN);
            }

            return listGameClass;
        }

        /// <summary>
        /// Returns true when the draw falls below PlayVsKick, so a higher value makes GetGame
        /// return 1 more often.
        /// </summary>
        private bool IsSpecialPlay(SqlGamePlanSpecial sqlPlan)
        {
            int overall = sqlPlan.PlayVsKick.Value;
            if (_random.RandClamped(100) < overall)
            {
                return true;
            }
            return false;
        }
    }
}
