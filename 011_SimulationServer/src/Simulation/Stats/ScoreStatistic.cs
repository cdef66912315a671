/*
 * Records one scoring play and turns it into a stored stat row. The constructors fix the score
 * kind and, for touchdowns, the kind of play that scored it. Points maps the score kind to its
 * value from Constant, and FormatForDB pairs that value with a TypeStat and the start second. The
 * team constructor sets no player, so PlayerID keeps its default 0.
 */
using System.Collections.Generic;
using Server.Sql;

namespace SimulationServer.Simulation.Stats
{
    /// <summary>
    /// Points scored by a player, or by a team for a safety. A touchdown is stored under the kind
    /// of play that scored it.
    /// </summary>
    public class ScoreStatistic : StatisticEvent
    {
        public Match.ScoreEvent Type { get; private set; }
        /// <summary>
        /// Null when the play kind was not given, which includes every team-built event;
        /// FormatForDB then stores a rushing touchdown.
        /// </summary>
        public TypeStat? TouchdownType { get; private set; }

        public ScoreStatistic(Player player, Match.ScoreEvent type, TypeStat? touchdownType, uint startSecond)
            : base(player, startSecond)
        {
            Type = type;
            TouchdownType = touchdownType;
        }

        public ScoreStatistic(Player player, Match.ScoreEvent type, uint startSecond)
            : this(player, type, null, startSecond)
        {
        }

        /// <summary>
        /// For a team score such as a safety; TouchdownType stays null.
        /// </summary>
        public ScoreStatistic(int teamIndex, Match.ScoreEvent type, uint startSecond)
            : base(teamIndex, startSecond)
        {
            Type = type;
        }

        public int Points
        {
            get
            {
                switch (Type)
                {
                    case Match.ScoreEvent.TouchDown: return Constant.ScoreTouchDown;
                    case Match.ScoreEvent.TwoPoint: return Constant.ScoreTwoPoint;
                    case Match.ScoreEvent.Safety: return Constant.ScoreSafety;
                    case Match.ScoreEvent.FieldGoal: return Constant.ScoreFieldGoal;
                    // Any score kind not listed above, not only the extra point, is worth
                    // Constant.ScoreExtraPoint.
                    default: return Constant.ScoreExtraPoint;
                }
            }
        }

        public override string ToString()
        {
            return string.Format("Score : [{0}] {1}", PlayerID, Type);
        }

        public override List<PlayerStat> FormatForDB()
        {
            TypeStat type;
            switch (Type)
            {
                // A touchdown with no recorded play kind is stored as a rushing touchdown.
                case Match.ScoreEvent.TouchDown: type = TouchdownType ?? TypeStat.SCORE_TD_RUSH; break;
                case Match.ScoreEvent.TwoPoint: type = TypeStat.SCORE_2XP; break;
                case Match.ScoreEvent.Safety: type = TypeStat.SCORE_SAFETY; break;
                case Match.ScoreEvent.FieldGoal: type = TypeStat.SCORE_FG; break;
                default: type = TypeStat.SCORE_XP; break;
            }
            // Always exactly one row, whose value equals the Points property.
            return new List<PlayerStat> { new PlayerStat(type, Points, StartSecond) };
        }
    }
}
