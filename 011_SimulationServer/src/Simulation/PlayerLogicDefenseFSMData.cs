/*
 * Adds a defensive player's values to the logic-state data: the current step of each defensive
 * action, the players to cover, follow or react to, zone settings and the starting position.
 * TwistDirection is the only value given a start value, None, beyond the defaults. Clone copies
 * the base data first and then every value declared here. The Player targets are shared with the
 * source rather than duplicated.
 */
using SimulationServer.Enums;
using System.Windows.Media.Media3D;

namespace SimulationServer.Simulation
{
	public class PlayerLogicDefenseFSMData : PlayerLogicFSMData
	{
		//Position initiale
		public Point3D InitialPosition { get; set; }

		//Target delay
		public float TargetDelay { get; set; }

		//Contain proprieties
		public PlayerLogicDefense.ContainStep CurrentContainStep { get;  set; }
		public Point3D ContainControlPos { get; set; }
		public PlayerLogicDefense.TwistDirection TwistDirection { get; set; }

		//Rush proprieties
		public PlayerLogicDefense.RushStep RushStep { get; set; }

		//Blitz proprieties
		public PlayerLogicDefense.BlitzStep BlitzStep { get; set; }

		//GapControl proprieties
		public PlayerLogicDefense.GapControlStep GapControlStep { get; set; }

		//ManCover proprieties
		public PlayerLogicDefense.ManCoverStep ManCoverStep { get; set; }
		public PlayerLogicDefense.KeyPlayerMode KeyPlayerMode { get; set; }
		public Player SenderTarget { get; set; }
		public Player ReceiverTarget { get; set; }

		//ZoneControl proprieties
		public Zones_Type ZoneType { get; set; }
		public int NumberDeep { get; set; }

		//Interception proprieties
		public PlayerLogicDefense.InterceptionStep CurrentInterceptionStep { get; set; }
		public bool Interception { get; set; }

		//Follow
		public Player FollowTarget { get; set; }

		//Fake
		public Player FakeTarget { get; set; }

		/// <summary>
		/// The base constructor builds the shared queues and field-of-vision objects before
		/// TwistDirection is set.
		/// </summary>
		public PlayerLogicDefenseFSMData( Player player ) : base( player )
		{
			TwistDirection = PlayerLogicDefense.TwistDirection.None;
		}

		#region CLONE
		/// <summary>
		/// Méthode Clone
		/// </summary>
		public override PlayerLogicFSMData Clone()
		{
			var cloneData = new PlayerLogicDefenseFSMData(Player);
			// The typed overload returns its own argument, so the cast gives back this new
			// instance.
			cloneData = Clone(cloneData) as PlayerLogicDefenseFSMData;

			return cloneData;
		}

		public override PlayerLogicFSMData Clone(PlayerLogicFSMData cloneData)
		{
			// cloneData must be a PlayerLogicDefenseFSMData; a failed cast passes null on to the
			// typed overload.
			return Clone(cloneData as PlayerLogicDefenseFSMData);
		}

		//Clonage de laclasse
		public PlayerLogicFSMData Clone(PlayerLogicDefenseFSMData cloneData)
		{

			// Base fields are copied first.
			base.Clone(cloneData as PlayerLogicFSMData);

			cloneData.TargetDelay = TargetDelay;
			cloneData.InitialPosition = InitialPosition;

			//ContainProperties
			cloneData.CurrentContainStep = CurrentContainStep;
			cloneData.ContainControlPos = ContainControlPos;
			cloneData.TwistDirection = TwistDirection;

			//Rush properties
			cloneData.RushStep = RushStep;

			//Blitz properties
			cloneData.BlitzStep = BlitzStep;

			//GapControl Properties
			cloneData.GapControlStep = GapControlStep;

            //ManCover properties
            cloneData.ManCoverStep = ManCoverStep;
            cloneData.KeyPlayerMode = KeyPlayerMode;
            // These targets are Player references, so the clone and the source point at the same
            // players.
            cloneData.SenderTarget = SenderTarget;
            cloneData.ReceiverTarget = ReceiverTarget;

            //Follow
			cloneData.FollowTarget = FollowTarget;

			//Zone Properties
            cloneData.ZoneType = ZoneType;
            cloneData.NumberDeep = NumberDeep;
            cloneData.CurrentInterceptionStep = CurrentInterceptionStep;

			//interception properties
			cloneData.Interception = Interception;

			//Fake
			cloneData.FakeTarget = FakeTarget;

			return cloneData;
		}
		#endregion
	}
}
