/*
 * Extends the logic-state data with what an attacking player's logic needs: receiver choice and
 * priority, pass values, fake timing, a current step for each attack action, and lists of
 * opponents already checked or ignored. The constructor creates every collection empty. Reset
 * empties the receiver and opponent collections in place before the base reset. Clone first copies
 * the base data and then this class's values, sharing Player references and copying PlayerJob
 * entries as described below.
 */
using SimulationServer.Enums;
using SimulationServer.Structs;
using System.Collections.Generic;
using System.Windows.Media.Media3D;

namespace SimulationServer.Simulation
{
	public class PlayerLogicAttackFSMData : PlayerLogicFSMData
	{
		public bool DoFake { get; set; }
		public Queue<Player> Receivers { get; set; }
		public List<PlayerJob> ReceiversPriority { get; set; }
		public int ReceiversPriorityIndex { get; set; }
		public int NbReceivers { get; set; }
		public List<Point3D> PassRunDestinations { get; set; }

		public PlayerJob Receiver { get; set; }
		public float PassDistance { get; set; }
		public Vector3D PassSpeedVector { get; set; }
		public bool PassForced { get; set; }
		public bool IsAnHardReceiving { get; set; }

		public bool ReceivingPitch { get; set; }
		public bool ReceivingHandOff { get; set; }
		public bool ReceivingPass { get; set; }

		public PlayerLogicAttack.SnapStep CurrentSnapStep { get; set; }
		public PlayerLogicAttack.PassStep CurrentPassStep { get; set; }
		public PlayerLogicAttack.HandOffStep CurrentHandOffStep { get; set; }
		public PlayerLogicAttack.RunStep CurrentRunStep { get; set; }
		public PlayerLogicAttack.BlockStep CurrentBlockStep { get; set; }
		public float BlockDist { get; set; }

		public List<PlayerJob> OpponentsChecked { get; set; }
		public List<PlayerJob> OpponentsIgnored { get; set; }

		public PlayerLogicAttack.ReceiverStep CurrentReceiverStep { get; set; }

		public float FakeTime { get; set; }

		public PlayerLogicAttackFSMData(Player player)
			: base(player)
		{
			PassRunDestinations = new List<Point3D>();
			OpponentsChecked = new List<PlayerJob>();
			OpponentsIgnored = new List<PlayerJob>();
			ReceiversPriority = new List<PlayerJob>();
			Receivers = new Queue<Player>();

			IsScrimageLineToCheck = false;

			ReceivingHandOff = false;
			ReceivingPitch = false;
			ReceivingPass = false;
		}

		/// <summary>
		/// The lists are cleared rather than replaced, so anything holding a reference to them sees
		/// the emptied contents.
		/// </summary>
		public override void Reset()
		{
			OpponentsChecked.Clear();
			OpponentsIgnored.Clear();
			ReceiversPriority.Clear();
			Receivers.Clear();
			base.Reset();
		}

		#region CLONE
		/// <summary>
		/// Méthode Clone
		/// </summary>
		public override PlayerLogicFSMData Clone()
		{
			// The typed overload returns its own argument, so the cast gives back this new
			// instance.
			var cloneData = new PlayerLogicAttackFSMData(Player);
			cloneData = Clone(cloneData) as PlayerLogicAttackFSMData;

			return cloneData;
		}

		public override PlayerLogicFSMData Clone(PlayerLogicFSMData cloneData)
		{
			// cloneData must be a PlayerLogicAttackFSMData; a failed cast passes null on to the
			// typed overload.
			return Clone(cloneData as PlayerLogicAttackFSMData);
		}

		public PlayerLogicFSMData Clone(PlayerLogicAttackFSMData cloneData)
		{
			base.Clone(cloneData as PlayerLogicFSMData);

			//properties
			cloneData.Receivers.Clear();
			// Receivers keeps the same Player references in the same queue order, while
			// ReceiversPriority is rebuilt from new PlayerJob copies made by the copy constructor.
			foreach(Player p in Receivers)
			{
				cloneData.Receivers.Enqueue(p);
			}
			cloneData.ReceiversPriority.Clear();
			foreach (PlayerJob pj in ReceiversPriority)
			{
				cloneData.ReceiversPriority.Add(new PlayerJob(pj));
			}
			cloneData.DoFake = DoFake;

			// Receiver is assigned as it stands, so it refers to the source's value and not to an
			// entry of the rebuilt ReceiversPriority list.
			cloneData.Receiver = Receiver;
			cloneData.ReceiversPriorityIndex = ReceiversPriorityIndex;

			// ReceivingPass, IsAnHardReceiving, NbReceivers, BlockDist, CurrentReceiverStep and
			// PassRunDestinations are copied as well.
			cloneData.ReceivingPass = ReceivingPass;
			cloneData.IsAnHardReceiving = IsAnHardReceiving;
			cloneData.NbReceivers = NbReceivers;
			cloneData.BlockDist = BlockDist;
			cloneData.CurrentReceiverStep = CurrentReceiverStep;
			cloneData.PassRunDestinations.Clear();
			cloneData.PassRunDestinations.AddRange(PassRunDestinations);
			cloneData.ReceivingPitch = ReceivingPitch;
			cloneData.ReceivingHandOff = ReceivingHandOff;

			cloneData.PassDistance = PassDistance;
			cloneData.PassSpeedVector = PassSpeedVector;
			cloneData.PassForced = PassForced;

			cloneData.CurrentSnapStep = CurrentSnapStep;
			cloneData.CurrentPassStep = CurrentPassStep;
			cloneData.CurrentHandOffStep = CurrentHandOffStep;
			cloneData.CurrentRunStep = CurrentRunStep;
			cloneData.CurrentBlockStep = CurrentBlockStep;

			cloneData.OpponentsChecked.Clear();
			// The opponent lists take the PlayerJob values as they are, without the copy
			// constructor used for ReceiversPriority.
			foreach (PlayerJob pj in OpponentsChecked)
			{
				cloneData.OpponentsChecked.Add(pj);
			}

			cloneData.OpponentsIgnored.Clear();
			foreach (PlayerJob pj in OpponentsIgnored)
			{
				cloneData.OpponentsIgnored.Add(pj);
			}

			cloneData.FakeTime = FakeTime;

			return cloneData;
		}
		#endregion
	}
}
