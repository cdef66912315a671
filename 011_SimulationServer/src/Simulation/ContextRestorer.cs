/*
 * Restores a saved simulation context from the solver's ContextStack by visiting the match's
 * objects. Request must run first: it reads the front record with Peek, refills the solver's
 * PlayerRequests from it and, when asked, removes it with Dequeue. The Visit methods then call
 * Clone on the record's team, player logic, player body and ball data, passing the live objects,
 * and restart the game clock from the saved elapsed time.
 */
using System;
using System.Linq;
using SimulationServer.Simulation;

namespace SimulationServer.Simulation
{
    public class ContextRestorer : IVisitor
    {
        private Match _match;
        private Record _record;

        public ContextRestorer(Match match)
        {
            _match = match;
        }

        /// <summary>
        /// _record keeps the peeked record even after Dequeue, so the Visit calls that follow still
        /// read it.
        /// </summary>
        public void Request(int recordID, bool removeContext)
        {
            //get the current record from the ContextStack
            _record = _match.Solver.ContextStack.Peek();

            //update PlayerRequests
            _match.Solver.PlayerRequests.Clear();
            foreach (Solver.PlayerRequest req in _record.PlayerRequests)
            {
                _match.Solver.PlayerRequests.Add(req);
            }

            if (removeContext)
            {
                //remove the record from the ContextStack
                _match.Solver.ContextStack.Dequeue();
            }
        }

        #region Visitor
        /// <summary>
        /// Player data in the record is looked up by Player.Job, and the clock is set and started
        /// only after every player of the team has been visited.
        /// </summary>
        public void Visit(Team team)
        {
            //restore it team datas
            _record.TeamDatas[team.Index].Clone(_match.TeamsData[team.Index]);

            //restore it all team datas
            foreach (PlayerBodyFSMData bodyData in team.PlayerBodyDatas)
                bodyData.Accept(this);

            foreach (PlayerLogicFSMData logicData in team.PlayerLogicDatas)
                logicData.Accept(this);

            _match.GameTime.ElapsedGameTime = _record.ElapsedTime;
            _match.GameTime.Start();
        }

        public void Visit(BallData ballData)
        {
            _record.BallData.Clone(ballData);
        }

        public void Visit(PlayerLogicFSMData logicData)
        {
            _record.LogicDatas[logicData.Player.Job].Clone(logicData);
        }

        public void Visit(PlayerBodyFSMData bodyData)
        {
            _record.BodyDatas[bodyData.Player.Job].Clone(bodyData);
        }
        #endregion
    }
}
