using System.Collections.Generic;
using System.Linq;
using Server.Sql;

namespace SimulationServer.Simulation.Stats
{
    /// <summary>
    /// Class match which contain teams and quarter statistic formater
    /// </summary>
    public class MatchStatisticFormater
    {
        /// <summary> 
        /// Accessors 
        /// </summary>
        public ulong MatchID { get; set; }
        public Dictionary<int, TeamStatisticFormater> TeamStat { get; private set; }
        public Dictionary<int, QuarterStatisticFormater> QuarterStat { get; private set; }

        /// <summary>
        /// Both teams are registered up front, each with the other as opponent. If teamA equals
        /// teamB, the second Add throws ArgumentException.
        /// </summary>
        public MatchStatisticFormater(ulong matchID, int teamA, int teamB)
        {
            MatchID = matchID;
            TeamStat = new Dictionary<int, TeamStatisticFormater>();
            TeamStat.Add(teamA, new TeamStatisticFormater(teamA, teamB));
            TeamStat.Add(teamB, new TeamStatisticFormater(teamB, teamA));
            QuarterStat = new Dictionary<int, QuarterStatisticFormater>();
        }

        /// <summary>
        /// Add a updated statistic in on the right quarter and the right teamID.
        /// </summary>
        public void Add(int teamId, QuarterStatistics quarter, int gameindex, int playerID, TypeStat type, float value, uint second)
        {
            // Quarters are created lazily the first time a statistic arrives for them.
            if (!QuarterStat.Keys.Contains(quarter.Quarter))
            {
                QuarterStat.Add(quarter.Quarter, new QuarterStatisticFormater(quarter.Quarter));
            }
            // The game record is filled from LastGameStat only the first time a gameindex is seen.
            // Later calls for the same game do not change its ids or progression.
            QuarterStat[quarter.Quarter].Add(gameindex, quarter.LastGameStat);
            // teamId must be one of the two teams given to the constructor, or the indexer throws
            // KeyNotFoundException.
            TeamStat[teamId].Add(quarter.Quarter, gameindex, playerID, type, value, second);
        }
    }

    /// <summary>
    /// Class which contain the statistic of a team statistic formater
    /// </summary>
    public class TeamStatisticFormater
    {
        //Accessor
        public int TeamID { get; private set; }
        public int OpponentID { get; private set; }
        public Dictionary<int, PlayerStatisticFormater> PlayerStat { get; private set; }

        // Is it a new team in database
        public bool New;

        public TeamStatisticFormater(int teamID, int opponentID)
        {
            TeamID = teamID;
            OpponentID = opponentID;
            PlayerStat = new Dictionary<int, PlayerStatisticFormater>();
            New = true;
        }

        /// <summary>
        /// The quarter argument is not stored. A player's statistics are separated only by
        /// gameindex inside the player's list.
        /// </summary>
        public void Add(int quarter, int gameindex, int playerID, TypeStat type, float value, uint second)
        {
            // Players are created lazily, one formater per playerID for each team.
            if (!PlayerStat.Keys.Contains(playerID))
            {
                PlayerStat.Add(playerID, new PlayerStatisticFormater(playerID));
            }
            PlayerStat[playerID].Add(gameindex, type, value, second);
        }

        public override string ToString()
        {
            return string.Format("[TeamID {0}, Count {1}]", TeamID, PlayerStat.Count);
        }
    }

    /// <summary>
    /// Class which contain the statistic in a quarter of a match
    /// </summary>
    public class QuarterStatisticFormater
    {
        // Accessor
        public int QuarterIndex { get; private set; }
        public Dictionary<int, GameStatisticFormater> GameStat { get; private set; }

        // Is it a new quarter in database
        public bool New;

        public QuarterStatisticFormater(int index)
        {
            QuarterIndex = index;
            GameStat = new Dictionary<int, GameStatisticFormater>();
            New = true;
        }

        /// <summary>
        /// This copies a snapshot of the game when it is first seen. Duplicate gameindex values are
        /// ignored rather than merged.
        /// </summary>
        public void Add(int gameindex, GameStatistics game)
        {
            if (!GameStat.Keys.Contains(gameindex))
            {
                GameStatisticFormater statisticFormater = new GameStatisticFormater(gameindex);
                statisticFormater.IdGameLocal = game.IdGameLocal;
                statisticFormater.IdGameVisitor = game.IdGameVisitor;
                statisticFormater.ProgressionLocal = game.ProgressionLocal;
                statisticFormater.ProgressionVisitor = game.ProgressionVisitor;
                GameStat.Add(gameindex, statisticFormater);
            }
        }

        public override string ToString()
        {
            return string.Format("[Quarter {0}, Count {1}]", QuarterIndex, GameStat.Count);
        }
    }

    /// <summary>
    /// Class which contain the statistic of one game of a match
    /// </summary>
    public class GameStatisticFormater
    {
        // Accessors
        public int GameIndex { get; private set; }
        public int IdGameLocal { get; set; }
        public int IdGameVisitor { get; set; }
        public float ProgressionLocal { get; set; }
        public float ProgressionVisitor { get; set; }

        // Is it a new game in database
        public bool New;

        public GameStatisticFormater(int index)
        {
            GameIndex = index;
            New = true;
        }

        public override string ToString()
        {
            return string.Format("[Index {0}]", GameIndex);
        }
    }

    /// <summary>
    /// Class which contain the statistic of one player
    /// </summary>
    public class PlayerStatisticFormater
    {
        //Accessors
        public int PlayerID { get; private set; }
        public List<PlayerStat> StatList { get; private set; }

        // Is it a new player in database
        public bool New;

        public PlayerStatisticFormater(int playerID)
        {
            PlayerID = playerID;
            StatList = new List<PlayerStat>();
            New = true;
        }

        /// <summary>
        /// Each call appends, so the same type at the same second can appear more than once in
        /// StatList.
        /// </summary>
        public void Add(int gameindex, TypeStat type, float value, uint second)
        {
            StatList.Add(new PlayerStat(type, value, second) { Gameindex = gameindex });
        }

        public override string ToString()
        {
            return string.Format("[Player {0}, Count {1}]", PlayerID, StatList.Count);
        }
    }

    /// <summary>
    /// Class which contain the statistic in one game
    /// </summary>
    public class PlayerStat
    {
        // Accessors
        public TypeStat Type { get; private set; }
        public float Value { get; private set; }
        public uint Second { get; private set; }
        public int Gameindex { get; set; }

        // Is it a new statistic in database
        public bool New;

        public PlayerStat(TypeStat type, float value, uint second)
        {
            Type = type;
            Value = value;
            Second = second;
            // -1 marks a statistic that has no game yet. PlayerStatisticFormater.Add always
            // overrides it through the initializer.
            Gameindex = -1;
            New = true;
        }

        public override string ToString()
        {
            return string.Format("[{0} , {1} at {2}s], ", Type, Value, Second);
        }
    }
}
