using System;
using SimulationServer.Structs;

namespace SimulationServer.Simulation
{
    #region Condition
    /// <summary>
    /// Kick Off FSM
    /// </summary>
    public class PlayerLogicKickOffFSMData : PlayerLogicAttackFSMData
    {
        /// <summary>
        /// Step and corridor state for a kick-off player, kept on top of the attack data so that a
        /// clone carries all of it.
        /// </summary>
        public PlayerLogicKickOff.RushStep CurrentRushStep { get; set; }
        public PlayerLogicKickOff.CoverStep CurrentCoverStep { get; set; }
        public Corridor CurrentCorridor { get; set; }

        public PlayerLogicKickOffFSMData(Player player)
            : base(player)
        {
            
        }

        /// <summary>
        /// Clone the current object.
        /// </summary>
        /// <returns>Cloned Current Data</returns>
        public override PlayerLogicFSMData Clone()
        {
            // The copy is built for the same Player, so the original and its clone share one
            // Player reference.
            return Clone(new PlayerLogicKickOffFSMData(Player));
        }
        /// <summary>
        /// Clone the current object and set into the passed objejct.
        /// </summary>
        /// <param name="cloneData">Object to set the values</param>
        /// <returns>Cloned Current Data</returns>
        public override PlayerLogicFSMData Clone(PlayerLogicFSMData cloneData)
        {
            // The "as" cast gives null when cloneData is some other FSM data type, and the typed
            // overload then throws on the first assignment.
            return Clone(cloneData as PlayerLogicKickOffFSMData);
        }
        /// <summary>
        /// Clone the current object and set into the passed objejct.
        /// </summary>
        /// <param name="cloneData">Object to set the values</param>
        /// <returns>Cloned Current Data</returns>
        public PlayerLogicFSMData Clone(PlayerLogicKickOffFSMData cloneData)
        {
            // The base copies the attack state first, then this class copies only the fields it
            // declares.
            base.Clone(cloneData);

            cloneData.CurrentRushStep = CurrentRushStep;
            cloneData.CurrentCoverStep = CurrentCoverStep;
            cloneData.CurrentCorridor = CurrentCorridor;

            return cloneData;
        }
    }
    #endregion
}
