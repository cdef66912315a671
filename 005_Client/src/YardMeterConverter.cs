namespace Client
{
    /// <summary>Yards to meters, as the simulation converts them.</summary>
    public static class YardMeterConverter
    {
        public static double YardToMeter(double yard)
        {
            return SimulationServer.Utils.Tools.YardToMeter((float)yard);
        }
    }
}
