using System;

namespace SimulationServer.Types.StatType
{
    public class StatLine
    {
        public int Id { private set; get; }

        public String Name { private set; get; }//Name of the metric

        public double YardProgress { private set; get; }//Total of yard gain/loss by the player

        public double Duration { private set; get; }//Duration of the play

        public double YardPrevious { private set; get; }//Number of yards before the player start this play (position ot the player when intialising the play

        public double YardDiff { private set; get; }

        public StatLine(String Name, double YardProgress, int Id, double Duration, double YardPrevious)
        {
            this.Name = Name;
            this.YardProgress = Math.Round(YardProgress, 3);
            this.Id = Id;
            if (Duration > 0)
            {
                // Duration arrives in milliseconds and is stored in seconds: 12345 becomes 12.35.
                this.Duration = Math.Round(Duration / 1000, 2);
            }
            else
            {
                // Zero or negative durations are kept as given, without conversion or rounding.
                this.Duration = Duration;
            }
            this.YardPrevious = Math.Round(YardPrevious, 3);

            //calculation of yards matching the play
            YardDiff = Math.Round(this.YardProgress - this.YardPrevious, 3);
        }
    }
}
