/*
 * Serializable SqlObject carrying one unsigned Price, which is 0 until it is assigned.
 */
using System;

namespace Server.Sql.Object
{
    [Serializable]
    public class SqlPurchasePrice : SqlObject
    {
        public uint Price;
        
        #region constructeur
        public SqlPurchasePrice() : base() { }
        #endregion
    }
}
