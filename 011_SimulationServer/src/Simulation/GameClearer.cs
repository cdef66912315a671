/*
 * Resets simulation state through the visitor pattern: visiting a team resets every player body
 * and logic data through their Accept calls, and ball data is reset only when it is visited
 * itself.
 */
using SimulationServer.Simulation;

namespace SimulationServer.Simulation
{
    public class GameClearer : IVisitor
    {
        public void Visit(Team team)
        {
            //Clear all player data
            foreach (PlayerBodyFSMData bodyData in team.PlayerBodyDatas)
                bodyData.Accept(this);

            foreach (PlayerLogicFSMData logicData in team.PlayerLogicDatas)
                logicData.Accept(this);
        }

        public void Visit(PlayerLogicFSMData logicData)
        {
            logicData.Reset();
        }

        public void Visit(PlayerBodyFSMData bodyData)
        {
            bodyData.Reset();
        }

        public void Visit(BallData ballData)
        {
            ballData.Reset();
        }
    }
}
