/*
 * Event payload naming the sender and receiver of a ball transmission; as a class, it is passed by
 * reference.
 */
namespace SimulationServer.Simulation.Events
{
    public class EvArgOpponentBallTransmition : IEventArgument
    {
        public Player Sender;
        public Player Receiver;

        public EvArgOpponentBallTransmition(Player sender, Player receiver)
        {
            this.Sender = sender;
            this.Receiver = receiver;
        }
    }
}
