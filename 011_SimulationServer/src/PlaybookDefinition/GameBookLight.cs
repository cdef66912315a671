/*
 * Indexes every game returned by the database query by class, by receiver count and by general and
 * specific kind, and GetGame then picks one id from a caller's list of allowed ids. For normal
 * plays it draws classes from the game plan's percentages and scores games by the classes they
 * match. It keeps the best-scoring allowed games, narrows a defense to the receiver count nearest
 * the chosen attack, and picks one at random. Other kinds pick randomly among allowed games of
 * that kind, and every draw uses the one Rand.
 */
using Server.Sql;
using Server.Sql.FullObject;
using Server.Sql.Join;
using Server.Sql.Object;
using SimulationServer.Randomize;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SimulationServer.PlaybookDefinition
{
    public class GameBookLight
    {
        /// <summary>
        /// Maps each class to the ids of games tagged with it; GetFitGame reads it to score games.
        /// </summary>
        private Dictionary<TypeGameClass, List<ulong>> _dicGameClass;
        /// <summary>
        /// Maps general kind, then specific kind, to game ids; this is GetGame's fallback pool.
        /// </summary>
        private Dictionary<TypeGameGeneral, Dictionary<TypeGameSpecific, List<ulong>>> _dicGameType;
        /// <summary>
        /// One bucket per receiver count from 0 to MAX_RECEIVER_COUNT inclusive; GetListGameBest
        /// searches outward from the attack's count.
        /// </summary>
        private Dictionary<int, List<ulong>> _dicReceiverCount;
        /// <summary>
        /// Maps game id to receiver count, so a defense can read the count of the attack it
        /// answers.
        /// </summary>
        private Dictionary<ulong, int> _dicIdReceiver;
        private Rand _random;
        /// <summary>
        /// A loaded game whose receiver count lies outside 0 to 5 has no bucket, and the
        /// constructor throws KeyNotFoundException.
        /// </summary>
        private int MAX_RECEIVER_COUNT = 5;

        public GameBookLight(Rand random, SqlHandler sqlHandler)
        {
            _random = random;

            SqlDictionaryFullGame sqlallGame = SqlQuery.Select<SqlJoinGame, SqlDictionaryFullGame>(sqlHandler);

            _dicGameClass = new Dictionary<TypeGameClass, List<ulong>>();
            // DEFAULT_GAME is excluded, so plays tagged only with it never enter the class index
            // and never score in GetFitGame.
            for (TypeGameClass i = TypeGameClass.PASS; i < TypeGameClass.DEFAULT_GAME; ++i)
            {
                _dicGameClass.Add(i, new List<ulong>());
            }
            _dicReceiverCount = new Dictionary<int, List<ulong>>();
            for (int i = 0; i <= MAX_RECEIVER_COUNT; ++i)
            {
                _dicReceiverCount.Add(i, new List<ulong>());
            }

            _dicGameType = new Dictionary<TypeGameGeneral, Dictionary<TypeGameSpecific, List<ulong>>>();
            for (TypeGameGeneral i = TypeGameGeneral.ATTACK; i <= TypeGameGeneral.DEFENSE; ++i)
            {
                _dicGameType.Add(i, new Dictionary<TypeGameSpecific, List<ulong>>());
                // Every kind of play a game can be (SqlJoinGame's normal, punt, kickoff and field
                // goal), so that the kickoff and field-goal plays find their bucket too.
                for (TypeGameSpecific j = TypeGameSpecific.NORMAL; j <= TypeGameSpecific.FIELD_GOAL; ++j)
                {
                    _dicGameType[i].Add(j, new List<ulong>());
                }
            }

            _dicIdReceiver = new Dictionary<ulong, int>();
            //Init
            foreach (SqlFullGame game in sqlallGame.Data.Values)
            {
                // A game carrying several classes is listed under each of them, so it can collect
                // several weights in GetFitGame.
                foreach (TypeGameClass typeGameClass in game.ListGameClass)
                {
                    if (typeGameClass < TypeGameClass.DEFAULT_GAME)
                    {
                        _dicGameClass[typeGameClass].Add(game.Id);
                    }
                }
                _dicReceiverCount[game.ReceiverCount].Add(game.Id);
                // Dictionary.Add throws ArgumentException if an id appears twice.
                _dicIdReceiver.Add(game.Id, game.ReceiverCount);

                // The game's general and specific kinds must fall inside the ranges built above,
                // or the lookup throws.
                _dicGameType[game.TypeGameGeneral][game.TypeGameSpecific].Add(game.Id);
            }
        }

        /// <summary>
        /// Returns a game id from listIdGame, or 0 for a kickoff. For a normal defense,
        /// idGameAttackSelected must be a loaded game id, because the receiver lookup throws
        /// KeyNotFoundException otherwise.
        /// </summary>
        public ulong GetGame(TypeGameGeneral typeGameGeneral, TypeGameSpecific typeGameSpecific, List<ulong> listIdGame, SqlGamePlanLight sqGamePlanLight, int idGameAttackSelected = 0)
        {
            ulong idGame = 0;
            List<TypeGameClass> listGameClass = null;
            // A value of -1 tells GetListGameBest not to filter by receivers; only a normal
            // defense replaces it.
            int iReceiverCount = -1;

            if (typeGameSpecific == TypeGameSpecific.NORMAL)
            {
                switch (typeGameGeneral)
                {
                    case TypeGameGeneral.ATTACK: listGameClass = GetGameClassOffense(sqGamePlanLight); break;
                    case TypeGameGeneral.DEFENSE: 
                        listGameClass = GetGameClassDefense(sqGamePlanLight);
                        iReceiverCount = _dicIdReceiver[(ulong)idGameAttackSelected]; 
                        break;
                    default: break;
                }
            }

            // This check comes after the class selection, so a kickoff still draws nothing from
            // the random source: classes are only picked for NORMAL.
            if (typeGameSpecific == TypeGameSpecific.KICK_OFF)
            {
                //Always the same play
                return 0;
            }

            if (listGameClass != null)
            {
                List<KeyValuePair<ulong, int>> listGameFit = GetFitGame(listGameClass);

                //Return the game that fit better
                List<ulong> listGameBoth = GetListGameBoth(listIdGame, listGameFit);
                // Example: the attack had 3 receivers and the best allowed games hold 2 and 5. The
                // game with 2 wins, because 2 sits at distance 1 and 5 at distance 2.
                List<ulong> listGameBest = GetListGameBest(listGameBoth, iReceiverCount);
                if (listGameBest.Count > 0)
                {
                    idGame = listGameBest[_random.RandClamped(listGameBest.Count)];
                }
            }

            // Zero doubles as "nothing chosen". It is reached for any kind other than NORMAL (no
            // classes) or when no allowed game scored.
            if (idGame == 0)
            {
                //Return a randome game
                List<ulong> listSpecific = _dicGameType[typeGameGeneral][typeGameSpecific];
                // Keeps the bucket's order but only the ids also found in listIdGame.
                List<ulong> listTeamSpecific = GetMergeList(listSpecific, listIdGame);
                if (listTeamSpecific.Count == 0)
                {
                    // Thrown when the allowed ids hold no game of the requested kind.
                    throw new Exception("Not enough game in playbook " + typeGameGeneral + " " + typeGameSpecific);
                }
                idGame = listTeamSpecific[_random.RandClamped(listTeamSpecific.Count)];
            }
            return idGame;
        }

        /// <summary>
        /// Makes five draws in fixed order and keeps one class from each pair. Each plan value is
        /// compared with RandClamped(100), so a higher value favours the first class; for example,
        /// PassRun 70 gives PASS when the draw is below 70.
        /// </summary>
        private List<TypeGameClass> GetGameClassOffense(SqlGamePlanLight sqlPlan)
        {
            List<TypeGameClass> listGameClass = new List<TypeGameClass>();
            int iRand = _random.RandClamped(100);
            if (iRand < sqlPlan.PassRun)
                listGameClass.Add(TypeGameClass.PASS);
            else
                listGameClass.Add(TypeGameClass.RUN);

            iRand = _random.RandClamped(100);
            if (iRand < sqlPlan.TackleLine)
                listGameClass.Add(TypeGameClass.OFF_TACKLE);
            else
                listGameClass.Add(TypeGameClass.LINE);

            iRand = _random.RandClamped(100);
            if (iRand < sqlPlan.DirectFeint)
                listGameClass.Add(TypeGameClass.DIRECT);
            else
                listGameClass.Add(TypeGameClass.FAKE);

            iRand = _random.RandClamped(100);
            if (iRand < sqlPlan.HbFb)
                listGameClass.Add(TypeGameClass.HB);
            else
                listGameClass.Add(TypeGameClass.FB);

            iRand = _random.RandClamped(100);
            if (iRand < sqlPlan.ShortLong)
                listGameClass.Add(TypeGameClass.PASS_SHORT);
            else
                listGameClass.Add(TypeGameClass.PASS_LONG);

            return listGameClass;
        }
        /// <summary>
        /// Uses the same scheme with two draws: a draw below BlitzNoYes selects BLITZ_NO, and one
        /// below ZoneMan selects ZONE.
        /// </summary>
        private List<TypeGameClass> GetGameClassDefense(SqlGamePlanLight sqlPlan)
        {
            List<TypeGameClass> listGameClass = new List<TypeGameClass>();
            int iRand = _random.RandClamped(100);
            if (iRand < sqlPlan.BlitzNoYes)
                listGameClass.Add(TypeGameClass.BLITZ_NO);
            else
                listGameClass.Add(TypeGameClass.BLITZ_YES);

            iRand = _random.RandClamped(100);
            if (iRand < sqlPlan.ZoneMan)
                listGameClass.Add(TypeGameClass.ZONE);
            else
                listGameClass.Add(TypeGameClass.MAN);

            return listGameClass;
        }

        /// <summary>
        /// Sums a weight for each matching class: 10 for PASS, RUN, ZONE or MAN and 1 for the rest,
        /// so on offense the pass or run match outweighs the four minor matches. Example: classes
        /// PASS, LINE, DIRECT, HB and PASS_SHORT give a game tagged PASS, HB and PASS_SHORT a score
        /// of 12, and a game tagged only LINE a score of 1. Games matching no class are left out.
        /// </summary>
        private List<KeyValuePair<ulong, int>> GetFitGame(List<TypeGameClass> listGameClass)
        {
            Dictionary<ulong, int> dicGameFit = new Dictionary<ulong, int>();
            foreach (TypeGameClass typeClass in listGameClass)
            {
                int iWeight = 1;
                switch (typeClass)
                {
                    case TypeGameClass.PASS:
                    case TypeGameClass.RUN:
                    case TypeGameClass.ZONE:
                    case TypeGameClass.MAN: iWeight = 10; break;
                        default:
                        break;
                }

                foreach (ulong idGame in _dicGameClass[typeClass])
                {
                    if (!dicGameFit.ContainsKey(idGame))
                    {
                        dicGameFit.Add(idGame, iWeight);
                    }
                    else
                    {
                        dicGameFit[idGame] += iWeight;
                    }
                }
            }
            //Convert to list
            List<KeyValuePair<ulong, int>> listGameFit = new List<KeyValuePair<ulong, int>>();
            foreach (ulong iIdGame in dicGameFit.Keys)
            {
                KeyValuePair<ulong, int> kGameFit = new KeyValuePair<ulong, int>(iIdGame, dicGameFit[iIdGame]);
                listGameFit.Add(kGameFit);
            }
            //Sort to take the best at the beginning
            listGameFit.Sort((x, y) => y.Value.CompareTo(x.Value));
            return listGameFit;
        }
        /// <summary>
        /// Returns every allowed game that shares the highest score reached by any allowed game,
        /// skipping disallowed games ranked above it. Example: scores 7:12, 3:12 and 9:11 with 3
        /// and 9 allowed give [3], and with only 9 allowed give [9]. An empty result means no
        /// allowed game scored.
        /// </summary>
        private List<ulong> GetListGameBoth(List<ulong> listGameTeam, List<KeyValuePair<ulong, int>> listGameFit)
        {
            List<ulong> listGameBoth = new List<ulong>();
            int iMaxValue = int.MaxValue;
            foreach (KeyValuePair<ulong, int> game in listGameFit)
            {
                if (game.Value < iMaxValue && listGameBoth.Count > 0)
                {
                    break;
                }
                if (listGameTeam.Contains(game.Key))
                {
                    iMaxValue = game.Value;
                    listGameBoth.Add(game.Key);
                }
            }
            return listGameBoth;
        }
        /// <summary>
        /// Keeps the source games whose receiver count is nearest iReceiverCount, trying offsets 0,
        /// +1, -1, +2, -2 and so on, so at equal distance the larger count wins. Example: a count
        /// of 3 tries 3, 4, 2, 5 and 1, skips 6, then tries 0. A negative count, or no match at
        /// all, returns the source unchanged.
        /// </summary>
        private List<ulong> GetListGameBest(List<ulong> listGameSource, int iReceiverCount)
        {
            if (iReceiverCount < 0)
            {
                return listGameSource;
            }
            List<ulong> listGameReceiver = new List<ulong>();
            int[] tabDiff = new int[] { 0, 1, -1, 2, -2, 3, -3, 4, -4, 5, -5 };
            foreach (int iDiff in tabDiff)
            {
                int iDiffCount = iReceiverCount + iDiff;
                if (0 <= iDiffCount && iDiffCount <= MAX_RECEIVER_COUNT)
                {
                    List<ulong> listGame = _dicReceiverCount[iDiffCount];
                    foreach (ulong item in listGameSource)
                    {
                        if (listGame.Contains(item))
                        {
                            listGameReceiver.Add(item);
                        }
                    }
                }
                if (listGameReceiver.Count > 0)
                    break;
            }
            if (listGameReceiver.Count == 0)
            {
                return listGameSource;
            }

            return listGameReceiver;
        }
        /// <summary>
        /// Intersects the two lists in listSpecific's order using List.Contains, so the cost grows
        /// with the product of their lengths.
        /// </summary>
        private List<ulong> GetMergeList(List<ulong> listSpecific, List<ulong> listTeam)
        {
            List<ulong> listSpecificTeam = new List<ulong>();
            foreach (ulong iIdGame in listSpecific)
            {
                if (listTeam.Contains(iIdGame))
                {
                    listSpecificTeam.Add(iIdGame);
                }
            }
            return listSpecificTeam;
        }
    }
}
