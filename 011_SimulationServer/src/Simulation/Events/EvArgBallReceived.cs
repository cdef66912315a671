namespace SimulationServer.Simulation.Events
{
    /// <summary>
    /// Names who will catch the ball.
    /// </summary>
    public struct EvArgBallReceived : IEventArgument
    {
        public Player receiver;

        /// <param name="receiver">Player that will catch the ball</param>
        public EvArgBallReceived(Player receiver)
        {
            this.receiver = receiver;
        }
    }
}
