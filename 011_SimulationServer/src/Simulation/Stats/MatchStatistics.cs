using System.Collections.Generic;
using System.Linq;
using Server.Sql.Object;

namespace SimulationServer.Simulation.Stats
{
    /// <summary>
    /// The statistics of a match, game by game inside its quarters. Each game added is also
    /// written into DBFormater, the form StatWrapperSql saves.
    /// </summary>
    public class MatchStatistics
    {
        private readonly int[] _teamIds;
        private int _gameCount;

        public MatchStatisticFormater DBFormater { get; private set; }
        public List<QuarterStatistics> Quarters { get; private set; }
        public GameStatistics LastGameStat { get; private set; }

        /// <summary>
        /// teamId0 and teamId1 are the database ids of the teams at index 0 and 1 of the match.
        /// </summary>
        public MatchStatistics(ulong matchId, int teamId0, int teamId1)
        {
            _teamIds = new[] { teamId0, teamId1 };
            DBFormater = new MatchStatisticFormater(matchId, teamId0, teamId1);
            Quarters = new List<QuarterStatistics>();
        }

        /// <summary>
        /// Files the game under the match's current quarter, with a game index unique in the match,
        /// and formats each of its events for the database.
        /// </summary>
        public void Add(GameStatistics game, Match match)
        {
            Add(game, match.CurrentQuarter);
        }

        public void Add(GameStatistics game, int quarterIndex)
        {
            QuarterStatistics quarter = Quarters.FirstOrDefault(q => q.Quarter == quarterIndex);
            if (quarter == null)
            {
                quarter = new QuarterStatistics(quarterIndex);
                Quarters.Add(quarter);
            }
            quarter.Add(game);
            LastGameStat = game;
            int gameIndex = _gameCount++;

            foreach (StatisticEvent statisticEvent in game.Content.Content)
            {
                foreach (PlayerStat stat in statisticEvent.FormatForDB())
                {
                    DBFormater.Add(_teamIds[statisticEvent.TeamIndex], quarter, gameIndex, (int)statisticEvent.PlayerID, stat.Type, stat.Value, stat.Second);
                }
            }
        }

        /// <summary>
        /// Writes the points of each team per quarter into the match row: quarters 1 to 4, and
        /// everything after the fourth as overtime.
        /// </summary>
        public void SetFinalScore(Match match, SqlStatMatch sqlStatMatch)
        {
            var local = new uint[5];
            var visitor = new uint[5];
            foreach (QuarterStatistics quarter in Quarters)
            {
                int index = System.Math.Min(System.Math.Max(quarter.Quarter, 1), 5) - 1;
                foreach (ScoreStatistic score in quarter.Games.SelectMany(game => game.Content.Content).OfType<ScoreStatistic>())
                {
                    if (score.TeamIndex == 0)
                        local[index] += (uint)score.Points;
                    else
                        visitor[index] += (uint)score.Points;
                }
            }
            sqlStatMatch.ScoreLocalQ1 = local[0];
            sqlStatMatch.ScoreLocalQ2 = local[1];
            sqlStatMatch.ScoreLocalQ3 = local[2];
            sqlStatMatch.ScoreLocalQ4 = local[3];
            sqlStatMatch.ScoreLocalOT = local[4];
            sqlStatMatch.ScoreVisitorQ1 = visitor[0];
            sqlStatMatch.ScoreVisitorQ2 = visitor[1];
            sqlStatMatch.ScoreVisitorQ3 = visitor[2];
            sqlStatMatch.ScoreVisitorQ4 = visitor[3];
            sqlStatMatch.ScoreVisitorOT = visitor[4];
        }

        public void Clear()
        {
            Quarters.Clear();
            LastGameStat = null;
            _gameCount = 0;
        }
    }

    /// <summary>
    /// The games played in one quarter.
    /// </summary>
    public class QuarterStatistics
    {
        public int Quarter { get; private set; }
        public List<GameStatistics> Games { get; private set; }
        public GameStatistics LastGameStat { get { return Games.LastOrDefault(); } }

        public QuarterStatistics(int quarter)
        {
            Quarter = quarter;
            Games = new List<GameStatistics>();
        }

        public void Add(GameStatistics game)
        {
            Games.Add(game);
        }
    }

    /// <summary>
    /// The closed events of one game (one play) and the game ids and progressions of both teams.
    /// </summary>
    public class GameStatistics
    {
        public StatisticEventList Content { get; private set; }
        public int IdGameLocal { get; private set; }
        public int IdGameVisitor { get; private set; }
        public float ProgressionLocal { get; private set; }
        public float ProgressionVisitor { get; private set; }

        public GameStatistics()
        {
            Content = new StatisticEventList();
        }

        /// <summary>
        /// Copies the events, so the given list can be cleared afterwards.
        /// </summary>
        public void Init(StatisticEventList events, int idGameLocal, int idGameVisitor, float progressionLocal, float progressionVisitor)
        {
            foreach (StatisticEvent statisticEvent in events.Content)
                Content.Add(statisticEvent);
            IdGameLocal = idGameLocal;
            IdGameVisitor = idGameVisitor;
            ProgressionLocal = progressionLocal;
            ProgressionVisitor = progressionVisitor;
        }
    }
}
