namespace SimulationServer.Simulation.Events
{
    /// <summary>
    /// Carrier who left the field.
    /// </summary>
    public struct EvArgBallCarrierOut : IEventArgument
    {
        public Player ballCarrier;

        /// <param name="ballCarrier">Player out of the field with the ball</param>
        public EvArgBallCarrierOut(Player ballCarrier)
        {
            this.ballCarrier = ballCarrier;
        }
    }
}
