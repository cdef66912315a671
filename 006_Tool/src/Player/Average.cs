/*
 * Turns a player's stored ratings into one float score and groups scored players by position.
 * GetRawAverage weights the stored Average three times, adds the position's attribute sum, divides
 * by a fixed count and may add a starter bonus; GetAverage passes that score on. GetPlayersAverage
 * scores each player and, for players with a joined contract, computes salary per score point. It
 * splits those contracted players into main and development lists by a salary threshold from
 * RosterProperties, then fills caller-owned dictionaries with one list per position, best score
 * first.
 */
namespace Tool.Player
{
    using System.Collections.Generic;
    using System.Linq;
    using Server.Sql;
    using Server.Sql.Filter;
    using Server.Sql.Table;
    using Server.Sql.Object;
    using Server.Sql.Join;

    public class Average
    {
        #region Inner Structures
        /// <summary>
        /// Per-position roster settings; within GetPlayersAverage only SalarySubstitute is read, as
        /// the highest salary that still sends a player to the development list.
        /// </summary>
        public struct RosterProperties
        {
            #region Fields
            public int NbMain;
            public int NbSubstitute;
            public int SalaryMain;
            public int SalarySubstitute;
            public int SalaryMain2;
            #endregion

            #region Constructor
            public RosterProperties(int nbMain, int nbSubstitute, int salaryMain, int salarySubstitute)
            {
                this.NbMain = nbMain;
                this.NbSubstitute = nbSubstitute;
                this.SalaryMain = salaryMain;
                this.SalarySubstitute = salarySubstitute;

                // SalaryMain2 is not a constructor argument: it takes a fixed amount when nbMain
                // is exactly 1 and 0 otherwise.
                if (nbMain == 1)
                {
                    this.SalaryMain2 = 3500000;
                }
                else
                {
                    this.SalaryMain2 = 0;
                }
            }
            #endregion
        }
        #endregion

        #region Static Methods
        public static float GetRawAverage(SqlPlayer sqlPlayer)
        {
            float average = 0.0f;

            // Positions not listed in this switch, such as NT, leave the score at 0 before the
            // starter bonus.
            switch (sqlPlayer.IdPlayerType)
            {
                case Player_Type.QB:
                case Player_Type.HB:
                case Player_Type.FB:
                case Player_Type.WR:
                case Player_Type.TE:
                case Player_Type.T:
                case Player_Type.G:
                case Player_Type.C:
                case Player_Type.DE:
                case Player_Type.DT:
                case Player_Type.OLB:
                case Player_Type.MLB:
                case Player_Type.CB:
                case Player_Type.FS:
                case Player_Type.SS:
                    {
                        // Worked case: Average 60 and all sixteen attributes at 60 give (180 +
                        // 960) / 28, about 40.7.
                        average = ((float)sqlPlayer.Average * 3 +
                                    ((float)sqlPlayer.Coordination.Value + (float)sqlPlayer.Intelligence.Value + (float)sqlPlayer.Discipline.Value + (float)sqlPlayer.Moral.Value + (float)sqlPlayer.Playmaker.Value + (float)sqlPlayer.Strenght.Value + (float)sqlPlayer.Speed.Value + (float)sqlPlayer.Acceleration.Value + (float)sqlPlayer.Agility.Value + (float)sqlPlayer.Jumping.Value + (float)sqlPlayer.Stamina.Value + (float)sqlPlayer.Height.Value + (float)sqlPlayer.Weight.Value + (float)sqlPlayer.Arm.Value + (float)sqlPlayer.Hand.Value + (float)sqlPlayer.Foot.Value)) / 28;
                        break;
                    }
                case Player_Type.K:
                case Player_Type.P:
                    {
                        // Kickers and punters use Kick in place of Arm, Hand and Foot; with every
                        // input at 60 the result is (180 + 840) / 26, about 39.2.
                        average = ((float)sqlPlayer.Average * 3 +
                                    ((float)sqlPlayer.Coordination.Value + (float)sqlPlayer.Intelligence.Value + (float)sqlPlayer.Discipline.Value + (float)sqlPlayer.Moral.Value + (float)sqlPlayer.Playmaker.Value + (float)sqlPlayer.Strenght.Value + (float)sqlPlayer.Speed.Value + (float)sqlPlayer.Acceleration.Value + (float)sqlPlayer.Agility.Value + (float)sqlPlayer.Jumping.Value + (float)sqlPlayer.Stamina.Value + (float)sqlPlayer.Height.Value + (float)sqlPlayer.Weight.Value + (float)sqlPlayer.Kick.Value)) / 26;
                        break;
                    }
            }

            // Only a Titular value of exactly 1 earns the bonus, and null or any other value adds
            // nothing; Knowledge 66 adds 2.
            if (sqlPlayer.Titular != null && sqlPlayer.Titular == 1)
            {
                average += sqlPlayer.Knowledge / 33;
            }
            return average;
        }
        /// <summary>
        /// Scoring entry point used by GetPlayersAverage; it returns the raw score unchanged.
        /// </summary>
        public static float GetAverage(SqlPlayer sqlPlayer)
        {
            float average = GetRawAverage(sqlPlayer);
            return average;
        }
        /// <summary>
        /// Both dictionaries must arrive empty, since every position from QB to P is added with Add
        /// and a duplicate key throws. Passing null for playersAverageByTypeOnlyDev turns off the
        /// split: every player then lands in the main lists and playerTypeAndRosterProperties is
        /// never read.
        /// </summary>
        public static void GetPlayersAverage<T>(Dictionary<Player_Type, List<PlayerAverage>> playersAverageByType, Dictionary<Player_Type, List<PlayerAverage>> playersAverageByTypeOnlyDev, List<T> sqlPlayers, Dictionary<Player_Type, RosterProperties> playerTypeAndRosterProperties) where T : SqlPlayer
        {
            List<PlayerAverage> mainList = new List<PlayerAverage>(), devList = new List<PlayerAverage>();

            foreach (T tmplayer in sqlPlayers)
            {
                SqlPlayer sqlPlayer = (SqlPlayer)tmplayer;
                PlayerAverage playerAvg = new PlayerAverage();
                playerAvg.sqlPlayer = sqlPlayer;
                playerAvg.average = GetAverage(sqlPlayer);

                // Only join-type players with a contract get a real salary ratio; the rest get -1,
                // which ranks them last when sorting by ratio descending.
                var playerJoin = sqlPlayer as SqlPlayerJoin;
                if (playerJoin != null && playerJoin.GetJoin<SqlContract>() != null)
                {
                    // Salary per score point: 1,200,000 at an average of 60 gives 20,000. A score
                    // of 0 makes the float division yield infinity or NaN rather than throw.
                    playerAvg.salaryRatio = playerJoin.GetJoin<SqlContract>().AnnualSalary.Value / playerAvg.average;

                    if (playersAverageByTypeOnlyDev != null)
                    {
                        if (playerTypeAndRosterProperties != null)
                        {
                            // Needs an entry for the player's PlayerType, or the indexer throws
                            // KeyNotFoundException; a salary equal to SalarySubstitute still
                            // counts as development.
                            if (playerJoin.GetJoin<SqlContract>().AnnualSalary <= playerTypeAndRosterProperties[sqlPlayer.PlayerType].SalarySubstitute)
                            {
                                devList.Add(playerAvg);
                            }
                            else
                            {
                                mainList.Add(playerAvg);
                            }
                        }
                        else
                        {
                            mainList.Add(playerAvg);
                        }
                    }
                }
                else
                {
                    playerAvg.salaryRatio = -1.0f;
                }
                // Every player not already placed in a list above goes into the main list.
                if (playerJoin == null || playerJoin.GetJoin<SqlContract>() == null || playersAverageByTypeOnlyDev == null)
                {
                    mainList.Add(playerAvg);
                }
            }

            // Each position gets a list even when it is empty; players whose IdPlayerType lies
            // outside QB to P are scored but left out of every list.
            for (Player_Type type = Player_Type.QB; type <= Player_Type.P; ++type)
            {
                playersAverageByType.Add(type, mainList.Where(pa => pa.sqlPlayer.IdPlayerType.Value == type).OrderByDescending(pa => pa.average).ToList());
                if (playersAverageByTypeOnlyDev != null)
                {
                    playersAverageByTypeOnlyDev.Add(type, devList.Where(pa => pa.sqlPlayer.IdPlayerType.Value == type).OrderByDescending(pa => pa.average).ToList());
                }
            }
        }
        #endregion
    }
}
