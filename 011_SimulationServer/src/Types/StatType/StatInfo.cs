/*
 * Holds per-game totals for yards, old yards and duration, which callers fill in through the
 * public fields before calling ComputeStat to derive the averages.
 */
using System;
using System.Collections.Generic;
using Server.Sql.Object;

namespace SimulationServer.Types.StatType
{
    public class StatInfo
    {
        public int IdGame;
        public string FullName;
        public int LastOppositeId;
        public int CountGame;
        public int TotalGame;

        public double TotalYard;
        public double AverageYard;

        public double TotalOldYard;
        public double AverageOldYard;

        public double TotalDuration;
        public double AverageDuration;

        public double AverageDiff;

        public List<StatLine> StatList;

        public StatInfo(int IdGame)
        {
            this.IdGame = IdGame;
            this.TotalYard = 0;
            this.CountGame = 0;
            this.AverageYard = 0;
            this.TotalGame = 0;
            this.LastOppositeId = 0;
            this.TotalOldYard = 0;
            this.AverageOldYard = 0;
            this.TotalDuration = 0;
            this.AverageDuration = 0;
            this.AverageDiff = 0;
            this.StatList = new List<StatLine>();
        }

        /// <summary>
        /// Averages are rounded to two places with Math.Round's default to-even midpoint rule. When
        /// CountGame is 0 they keep their previous values.
        /// </summary>
        public void ComputeStat()
        {
            if (this.CountGame > 0)
            {
                this.AverageYard = Math.Round(this.TotalYard / this.CountGame,2);
                this.AverageOldYard = Math.Round(this.TotalOldYard / this.CountGame,2);
                // The difference uses the already rounded averages: TotalYard 100, TotalOldYard 85
                // and CountGame 3 give 33.33 minus 28.33, which is 5.
                this.AverageDiff = Math.Round(this.AverageYard - this.AverageOldYard,2);
                this.AverageDuration = Math.Round(this.TotalDuration / this.CountGame,2);
             }
        }
    }
}
