using System;
using SimulationServer.Structs;

namespace SimulationServer.Simulation
{
    /// <summary>
    /// Field Goal FSM
    /// </summary>
    public class PlayerLogicFieldGoalFSMData : PlayerLogicAttackFSMData
    {
        /// <summary>
        /// The kick step is the only field this play adds on top of the attack state.
        /// </summary>
        public PlayerLogicFieldGoal.KickStep CurrentKickStep { get; set; }

        public PlayerLogicFieldGoalFSMData(Player player)
            : base(player)
        {
            
        }

        /// <summary>
        /// Clone the current object.
        /// </summary>
        /// <returns>Cloned Current Data</returns>
        public override PlayerLogicFSMData Clone()
        {
            // The clone refers to the same Player as the original.
            return Clone(new PlayerLogicFieldGoalFSMData(Player));
        }
        /// <summary>
        /// Clone the current object and set into the passed objejct.
        /// </summary>
        /// <param name="cloneData">Object to set the values</param>
        /// <returns>Cloned Current Data</returns>
        public override PlayerLogicFSMData Clone(PlayerLogicFSMData cloneData)
        {
            // The "as" cast gives null for any other FSM data type, and the typed overload then
            // fails.
            return Clone(cloneData as PlayerLogicFieldGoalFSMData);
        }
        /// <summary>
        /// Clone the current object and set into the passed objejct.
        /// </summary>
        /// <param name="cloneData">Object to set the values</param>
        /// <returns>Cloned Current Data</returns>
        public PlayerLogicFSMData Clone(PlayerLogicFieldGoalFSMData cloneData)
        {
            // The attack state must be copied by the base before the kick step.
            base.Clone(cloneData);

            cloneData.CurrentKickStep = CurrentKickStep;

            return cloneData;
        }
    }
}
