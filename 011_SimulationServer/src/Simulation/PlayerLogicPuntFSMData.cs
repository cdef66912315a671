using System;
using SimulationServer.Structs;

namespace SimulationServer.Simulation
{
    /// <summary>
    /// Punt FSM
    /// </summary>
    public class PlayerLogicPuntFSMData : PlayerLogicAttackFSMData
    {
        /// <summary>
        /// Corridor and the rush, cover and block steps of a punting player; Clone must copy every
        /// one of them.
        /// </summary>
        public Corridor CurrentCorridor { get; set; }
        public PlayerLogicPunt.RushStep CurrentRushStep { get; set; }
        public PlayerLogicPunt.CoverStep CurrentCoverStep { get; set; }
        public PlayerLogicPunt.BlockAndEtcStep CurrentBlockAndEtcStep { get; set; }

        public PlayerLogicPuntFSMData(Player player)
            : base(player)
        {

        }

        /// <summary>
        /// Clone the current object.
        /// </summary>
        /// <returns>Cloned Current Data</returns>
        public override PlayerLogicFSMData Clone()
        {
            // The new object keeps the same Player, so only the FSM state is copied.
            return Clone(new PlayerLogicPuntFSMData(Player));
        }
        /// <summary>
        /// Clone the current object and set into the passed objejct.
        /// </summary>
        /// <param name="cloneData">Object to set the values</param>
        /// <returns>Cloned Current Data</returns>
        public override PlayerLogicFSMData Clone(PlayerLogicFSMData cloneData)
        {
            // The target must be PlayerLogicPuntFSMData or a subclass; any other type gives null
            // from "as" and fails when the fields are set.
            return Clone(cloneData as PlayerLogicPuntFSMData);
        }
        /// <summary>
        /// Clone the current object and set into the passed objejct.
        /// </summary>
        /// <param name="cloneData">Object to set the values</param>
        /// <returns>Cloned Current Data</returns>
        public PlayerLogicFSMData Clone(PlayerLogicPuntFSMData cloneData)
        {
            // The inherited state is copied before the punt-specific fields.
            base.Clone(cloneData);
            cloneData.CurrentRushStep = CurrentRushStep;
            cloneData.CurrentCorridor = CurrentCorridor;
            cloneData.CurrentCoverStep = CurrentCoverStep;
            cloneData.CurrentBlockAndEtcStep = CurrentBlockAndEtcStep;

            return cloneData;
        }
    }
}
