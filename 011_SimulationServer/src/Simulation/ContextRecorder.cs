/*
 * Snapshots the match into a Record. Request creates the Record, queues it on the solver's
 * ContextStack and copies the current player requests. Visiting each Team then clones its team
 * data and every body and logic state into that same Record. Request must run before any Visit,
 * because the visitors write into the Record it made.
 */
using System;
using static SimulationServer.Simulation.Solver;

namespace SimulationServer.Simulation
{
	public class ContextRecorder : IVisitor
	{
		private Match _match;
		private Record _record;

		public ContextRecorder(Match match)
		{
			_match = match;
		}

		public int Request()
		{
			_record = new Record();
			_match.Solver.ContextStack.Enqueue(_record);
			_record.PlayerRequests.Clear();
			foreach (PlayerRequest pr in _match.Solver.PlayerRequests)
				_record.PlayerRequests.Add(pr);
			return _record.RecordID;
		}

		#region IVisitor Members
		public void Visit(Team team)
		{
			// Team
			_record.TeamDatas[team.Index] = _match.TeamsData[team.Index].Clone();

			foreach (PlayerBodyFSMData bodyData in team.PlayerBodyDatas)
			{
				bodyData.Accept(this);
			}
			foreach (PlayerLogicFSMData logicData in team.PlayerLogicDatas)
			{
				logicData.Accept(this);
			}

			// Overwritten on every team visit, so the Record keeps the time read at the last
			// visit.
			_record.ElapsedTime = _match.GameTime.ElapsedGameTime;
		}

		public void Visit(Simulation.BallData ballData)
		{
			_record.BallData = ballData.Clone();
		}

		public void Visit(Simulation.PlayerLogicFSMData logicData)
		{
			// Keyed by the player's Job. Dictionary.Add throws if that Job is already in this
			// Record.
			_record.LogicDatas.Add(logicData.Player.Job,logicData.Clone());
		}

		public void Visit(Simulation.PlayerBodyFSMData bodyData)
		{
			_record.BodyDatas.Add(bodyData.Player.Job, bodyData.Clone());
		}
		#endregion
	}
}
