/*
 * Serializable SqlObject pairing an optional player id with an optional Duration, which as a byte
 * holds 0 to 255.
 */
using System;

namespace Server.Sql.Object
{
    [Serializable]
    public class SqlPlayerSuspension : SqlObject
    {
        public UInt64? IdPlayer;
        public Byte? Duration;
        #region constructeur
        public SqlPlayerSuspension() : base() { }
        #endregion
    }
}
