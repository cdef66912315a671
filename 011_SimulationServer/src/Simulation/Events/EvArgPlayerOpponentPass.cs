using System.Windows.Media.Media3D;

namespace SimulationServer.Simulation.Events
{
    /// <summary>
    /// Opponent pass seen after a time; receiver stays null if unknown.
    /// </summary>
    public class EvArgPlayerOpponentPass : IEventArgument
    {
        public float time;

        public Player receiver;
		
		/// <summary>
		/// Use if you do not know who is the receiver
		/// </summary>
		public EvArgPlayerOpponentPass(float time)
		{
			this.time = time;
		}

        public EvArgPlayerOpponentPass(float time, Player receiver)
        {
            this.time = time;
            this.receiver = receiver;
        }
    }
}
