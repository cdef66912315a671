/*
 * Plain struct holding one frame's data for a player: frame index, state, direction, look-at and
 * job bytes, and an opponent id. The constructor sets every field except Index from its arguments
 * and starts Index at 0.
 */
using System;


namespace SLReplay
{
    /// <summary>
    /// Données pour les frames
    /// </summary>
    public struct ReplayFrameInfo
    {
        #region Fields

        public UInt16 Index;

        public Byte State;
        public Byte Direction;            // 0 à 255 degres
        public Byte LookAt;               // 0 à 255 degres
        public Byte Job;

        public UInt64 OpponentID;
        
        #endregion // Fields

        #region Constructors

        public ReplayFrameInfo(Byte state, Byte direction, Byte lookAt, Byte job, UInt64 opponentID)
        {
            Index = 0;
            State = state;
            Direction = direction;
            LookAt = lookAt;
            Job = job;
            OpponentID = opponentID; 
        }

        #endregion // Constructors
    }
}
