using System;
using System.Collections.Generic;
using SimulationServer.Structs;
using Sanford.StateMachineToolkit;
using SimulationServer.Simulation.Events;

namespace SimulationServer.Simulation
{
    public struct JobAndDistance : IComparable<JobAndDistance>
    {
        public PlayerJob job;
        public float distance;

        public int CompareTo(JobAndDistance jobAndDist)
        {
            // Compares by distance only, so sorting a List<JobAndDistance> puts the nearest job
            // first. For distances 3.5 and 7.0 the difference is -3.5 and the result is -1.
            float sub = this.distance - jobAndDist.distance;

            // Uses the sign of the difference instead of casting it to int, since a gap such as
            // 0.4 would truncate to 0 and read as equal. If either distance is NaN, both tests
            // fail and the result is 0.
            if (sub > 0)
                return 1;
            else if (sub < 0)
                return -1;
            else
                return 0;
        }

        /// <summary>
        /// Constructs a new JobAndDistance
        /// </summary>
        /// <param name="job">Job</param>
        /// <param name="distance">Distance of the job to the player</param>
        public JobAndDistance(PlayerJob job, float distance)
        {
            this.job = job;
            this.distance = distance;
        }
    }

    /// <summary>
    /// Data of a team of the simulation
    /// </summary>
    /// <seealso cref="SimulationServer.Simulation.Player"/>
    public class TeamData : PassiveStateMachineData
    {
        /// <summary>
        /// Contains data about one message sent to every teammate.
        /// </summary>
        public struct TeamMsg
        {
            public Player.EventID id;
            public IEventArgument arg;
            public Player sender;

            public TeamMsg(Player.EventID id, IEventArgument arg, Player sender)
            {
                this.id = id;
                this.arg = arg;
                this.sender = sender;
            }
        }

        /// <summary>
        /// Contains data about one message sent to one specific unit.
        /// </summary>
        public struct PlayerMsg
        {
            public PlayerJob job;
            public Player.EventID id;
            public IEventArgument arg;

            public PlayerMsg(PlayerJob job, Player.EventID id, IEventArgument arg)
            {
                this.job = job;
                this.id = id;
                this.arg = arg;
            }
        }

        #region Fields
        /// <summary>
        /// Gets the current team messages that need to be dispatched to other team units.
        /// </summary>
        public List<TeamMsg> TeamMessages { get; private set; }
        /// <summary>
        /// Gets the current player messages that need to be dispatched to other team player.
        /// </summary>
        public List<PlayerMsg> PlayerMessages { get; private set; }
        /// <summary>
        /// Gets or sets team pursuit announcement number of steps.
        /// </summary>
        public int AnnouncementNbSteps { get; set; }
        /// <summary>
        /// Gets the pursuit announcement team targets.
        /// </summary>
        public Dictionary<PlayerJob, List<JobAndDistance>> AnnouncementTargets { get; private set; }
        /// <summary>
        /// Gets the pursuit announcement numbers.
        /// </summary>
        public Dictionary<PlayerJob, int> AnnouncementNumber { get; private set; }
        /// <summary>
        /// Gets the list of pursued targets labels that should be block by a teammate depending on
        /// the job of the current player
        /// </summary>
        public Dictionary<PlayerJob, List<PlayerJob>> BlockTargets { get; private set; }
        #endregion Fields

        /// <summary>
        /// Initializes a new instance of <see cref="SimulationServer.Simulation.TeamData"/>.
        /// </summary>
        public TeamData()
        {
            TeamMessages = new List<TeamMsg>();
            PlayerMessages = new List<PlayerMsg>();
            // Starts at zero, the same value Reset restores.
            AnnouncementNbSteps = 0;
            AnnouncementTargets = new Dictionary<PlayerJob,List<JobAndDistance>>();
            AnnouncementNumber = new Dictionary<PlayerJob, int>();
            BlockTargets = new Dictionary<PlayerJob, List<PlayerJob>>();
        }

        /// <summary>
        /// Reset the member of class <see cref="SimulationServer.Simulation.TeamData"/>.
        /// </summary>
        public override void Reset()
        {
            TeamMessages.Clear();
            PlayerMessages.Clear();
            AnnouncementNbSteps = 0;

            // Empties each list before dropping the dictionary entries, so a list still held
            // elsewhere is also emptied.
            foreach(PlayerJob key in AnnouncementTargets.Keys)
            {
                AnnouncementTargets[key].Clear();
            }
            AnnouncementTargets.Clear();
            AnnouncementNumber.Clear();

            foreach (PlayerJob key in BlockTargets.Keys)
            {
                BlockTargets[key].Clear();
            }
            BlockTargets.Clear();
            // Resets the base state after the team fields are cleared.
            base.Reset();
        }

        /// <summary>
        /// Clones the member of class <see cref="SimulationServer.Simulation.TeamData"/>.
        /// </summary>
        public TeamData Clone()
        {
            // Copies into a fresh TeamData; the overload below can instead refill an existing
            // instance.
            return this.Clone(new TeamData());
        }

        /// <summary>
        /// Clones the member of class <see cref="SimulationServer.Simulation.TeamData"/>.
        /// </summary>
        /// <param name="cloneData">TeamData clone</param>
        public TeamData Clone(TeamData cloneData)
        {
            // Clears first, so a reused target never keeps its old entries; messages are structs
            // and are copied by value, but arg and sender are shared references.
            cloneData.TeamMessages.Clear();
            foreach (TeamMsg msg in this.TeamMessages)
            {
                cloneData.TeamMessages.Add(msg);
            }
            cloneData.PlayerMessages.Clear();
            foreach (PlayerMsg msg in this.PlayerMessages)
            {
                cloneData.PlayerMessages.Add(msg);
            }
            cloneData.AnnouncementNbSteps = this.AnnouncementNbSteps;
            cloneData.AnnouncementTargets.Clear();
            foreach(PlayerJob key in AnnouncementTargets.Keys)
            {
                // Each list is rebuilt for the clone, so later changes to one instance's target
                // lists never affect the other's.
                cloneData.AnnouncementTargets[key] = new List<JobAndDistance>();
                foreach (JobAndDistance job in AnnouncementTargets[key])
                {
                    cloneData.AnnouncementTargets[key].Add(job);
                }
            }
            cloneData.AnnouncementNumber.Clear();
            foreach (PlayerJob key in AnnouncementNumber.Keys)
            {
                // Pursuit numbers are plain ints, so copying each value detaches the clone fully.
                cloneData.AnnouncementNumber[key] = AnnouncementNumber[key];
            }
            cloneData.BlockTargets.Clear();
            foreach (PlayerJob key in BlockTargets.Keys)
            {
                cloneData.BlockTargets[key] = new List<PlayerJob>();
                foreach (PlayerJob job in BlockTargets[key])
                {
                    cloneData.BlockTargets[key].Add(job);
                }
            }
            // Lets the base class copy its own state into the clone after the team fields are set.
            base.Clone(cloneData);
            return cloneData;
        }

        /// <summary>
        /// Sends an event with a given id to be processed by the simulation manager of the team.
        /// </summary>
        /// <param name="eventID">Event id.</param>
        /// <param name="args">Event arguments.</param>
        public void Send(Team.EventID eventID, IEventArgument args = null)
        {
            // The argument goes in a one-element object array, which is the form the base Send
            // expects for event arguments.
            Send((int)eventID, new object[] { args });
        }

        /// <summary>
        /// Sends an event with a given priority id to be processed by the simulation manager of the team.
        /// </summary>
        /// <param name="eventID">Event id.</param>
        /// <param name="args">Event arguments.</param>
        public void SendPriority(Team.EventID eventID, IEventArgument args)
        {
            // Same wrapping as Send, but through the priority path of the base class.
            SendPriority((int)eventID, new object[] { args });
        }

        /// <summary>
        /// Sends an event to the player which corresponds to the given job.
        /// </summary>
        /// <param name="job">Job</param>
        /// <param name="id">Event id</param>
        public void SendMessageTo(PlayerJob job, Player.EventID id)
        {
            // Queues with a null argument; receivers must accept a missing argument for this id.
            this.PlayerMessages.Add(new PlayerMsg(job, id, null));
        }

        /// <summary>
        /// Sends an event to the player which corresponds to the given job.
        /// </summary>
        /// <param name="job">Job</param>
        /// <param name="id">Event id</param>
        /// <param name="arg">Event argument</param>
        public void SendMessageTo(PlayerJob job, Player.EventID id, IEventArgument arg)
        {
            this.PlayerMessages.Add(new PlayerMsg(job, id, arg));
        }

        /// <summary>
        /// Sends an event to every player of the team.
        /// </summary>
        /// <param name="id">Event id</param>
        /// <param name="arg">Event argument</param>
        public void SendMessageToAll(Player.EventID id, IEventArgument arg = null)
        {
            // A null sender marks the message for every teammate; SendMessageToTeamMates sets a
            // sender to leave that player out.
            this.TeamMessages.Add(new TeamMsg(id, arg, null));
        }

        /// <summary>
        /// Sends an event to every player of the team EXCEPT the player who sends the event.
        /// </summary>
        /// <param name="id">Event id</param>
        /// <param name="arg">Event argument</param>
        /// <param name="sender">Sender</param>
        public void SendMessageToTeamMates(Player.EventID id, IEventArgument arg, Player sender)
        {
            this.TeamMessages.Add(new TeamMsg(id, arg, sender));
        }
    }
}
