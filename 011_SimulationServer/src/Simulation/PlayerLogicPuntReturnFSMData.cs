using System;
using System.Collections.Generic;
using SimulationServer.Structs;
using System.Windows.Media.Media3D;

namespace SimulationServer.Simulation
{
    #region Condition

    /// <summary>
    /// Punt Return FSM
    /// </summary>
    public class PlayerLogicPuntReturnFSMData : PlayerLogicFSMData
    {
        /// <summary>
        /// Return-team state. The class derives straight from PlayerLogicFSMData, not from the
        /// attack data, so there are no attack fields here.
        /// </summary>
        public Corridor CurrentCorridor { get; set; }
        public PlayerLogicPuntReturn.LectureStep CurrentLectureStep { get; set; }
        public PlayerLogicPuntReturn.ReturnStep CurrentReturnStep { get; set; }
        public PlayerLogicPuntReturn.BackStep CurrentBackStep { get; set; }
        public PlayerLogicPuntReturn.RushStep CurrentRushStep { get; set; }
        public PlayerLogicPuntReturn.BlockStep CurrentBlockStep { get; set; }

        public List<PlayerJob> OpponentsIgnored { get; set; }

        public float DistanceBack { get; set; }
        public Point3D OriginBack { get; set; }

        public PlayerLogicPuntReturnFSMData(Player player) : base(player)
        {
            // The list is created here so that Clone can clear and refill it without a null check.
            OpponentsIgnored = new List<PlayerJob>();
        }

        /// <summary>
        /// Clone the current object.
        /// </summary>
        /// <returns>Cloned Current Data</returns>
        public override PlayerLogicFSMData Clone()
        {
            return Clone(new PlayerLogicPuntReturnFSMData(Player));
        }
        /// <summary>
        /// Clone the current object and set into the passed objejct.
        /// </summary>
        /// <param name="cloneData">Object to set the values</param>
        /// <returns>Cloned Current Data</returns>
        public override PlayerLogicFSMData Clone(PlayerLogicFSMData cloneData)
        {
            // A target of another FSM data type gives null from "as", and the typed overload then
            // fails.
            return Clone(cloneData as PlayerLogicPuntReturnFSMData);
        }
        /// <summary>
        /// Clone the current object and set into the passed objejct.
        /// </summary>
        /// <param name="cloneData">Object to set the values</param>
        /// <returns>Cloned Current Data</returns>
        public PlayerLogicFSMData Clone(PlayerLogicPuntReturnFSMData cloneData)
        {
            base.Clone(cloneData);

            cloneData.CurrentCorridor = CurrentCorridor;
            cloneData.CurrentLectureStep = CurrentLectureStep;
            cloneData.CurrentReturnStep = CurrentReturnStep;
            cloneData.CurrentBackStep = CurrentBackStep;
            cloneData.CurrentRushStep = CurrentRushStep;
            cloneData.CurrentBlockStep = CurrentBlockStep;
            // The target keeps its own list, which is cleared and then filled. Old entries go, and
            // the source and clone never share one list, though they share the PlayerJob items.
            cloneData.OpponentsIgnored.Clear();
            foreach (PlayerJob opponent in OpponentsIgnored)
                cloneData.OpponentsIgnored.Add(opponent);

            // OriginBack is a Point3D struct, so the assignment copies its value.
            cloneData.DistanceBack = DistanceBack;
            cloneData.OriginBack = OriginBack;

            return cloneData;
        }


    }
    #endregion
}
