/*
 * Visitor with one Visit overload per visited type, picked by the argument's compile-time type.
 */
namespace SimulationServer.Simulation
{
    public interface IVisitor
    {
        void Visit(Team team);
        void Visit(BallData data);
        void Visit(PlayerBodyFSMData data);
        void Visit(PlayerLogicFSMData data);
    }
}
