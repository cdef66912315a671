/*
 * Snapshot of the match at one moment: the ball, both teams' data, body and logic states keyed by
 * job, the elapsed time and the pending player requests.
 */
using System;
using System.Collections.Generic;
using Structs=SimulationServer.Structs;
using static SimulationServer.Simulation.Solver;
using System.Windows.Media.Media3D;

namespace SimulationServer.Simulation
{
	public class Record
	{
		public int RecordID { get; private set; }
		/// <summary>
		/// Counter shared by all records. The pre-increment makes the first RecordID 1.
		/// </summary>
		private static int id ;
		public BallData BallData { get; set; }
		public TeamData[] TeamDatas { get; set; }
		public Dictionary<Structs.PlayerJob, PlayerBodyFSMData> BodyDatas { get; set; }
		public Dictionary<Structs.PlayerJob, PlayerLogicFSMData> LogicDatas { get; set; }
		public TimeSpan ElapsedTime { get; set; }

		public List<PlayerRequest> PlayerRequests { get; set; }

		public Record()
		{
			// Two slots, indexed by team index.
			TeamDatas = new TeamData[2];
			BodyDatas = new Dictionary<Structs.PlayerJob, PlayerBodyFSMData>();
			LogicDatas = new Dictionary<Structs.PlayerJob, PlayerLogicFSMData>();
			PlayerRequests = new List<PlayerRequest>();
			RecordID = ++id;
		}
	}
}
