using System;
using SimulationServer.Structs;

namespace SimulationServer.Simulation
{
    #region Condition
    /// <summary>
    /// Kick Off Return FSM
    /// </summary>
    public class PlayerLogicKickOffReturnFSMData : PlayerLogicPuntReturnFSMData
    {
        /// <summary>
        /// The wedge step is the only field added on top of the punt return state.
        /// </summary>
        public PlayerLogicKickOffReturn.WedgeStep CurrentWedgeStep { get; set; }

        public PlayerLogicKickOffReturnFSMData(Player player)
            : base(player)
        {
           
        }

        /// <summary>
        /// Clone the current object.
        /// </summary>
        /// <returns>Cloned Current Data</returns>
        public override PlayerLogicFSMData Clone()
        {
            // A new object is created for the same Player, and every level of the hierarchy fills
            // in its own fields.
            return Clone(new PlayerLogicKickOffReturnFSMData(Player));
        }
        /// <summary>
        /// Clone the current object and set into the passed objejct.
        /// </summary>
        /// <param name="cloneData">Object to set the values</param>
        /// <returns>Cloned Current Data</returns>
        public override PlayerLogicFSMData Clone(PlayerLogicFSMData cloneData)
        {
            // This overload is the one called from the base class chain, so the derived type is
            // copied in full.
            return Clone(cloneData as PlayerLogicKickOffReturnFSMData);
        }
        /// <summary>
        /// Clone the current object and set into the passed objejct.
        /// </summary>
        /// <param name="cloneData">Object to set the values</param>
        /// <returns>Cloned Current Data</returns>
        public PlayerLogicFSMData Clone(PlayerLogicKickOffReturnFSMData cloneData)
        {
            // The base call copies the corridor, the steps, the ignored opponents and the back
            // distance and origin before the wedge step.
            base.Clone(cloneData);

            cloneData.CurrentWedgeStep = CurrentWedgeStep;

            return cloneData;
        }
    }
    #endregion
}
