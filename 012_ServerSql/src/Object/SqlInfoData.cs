/*
 * Serializable SqlObject carrying one named Double value in its public Name and Value fields.
 */
using System;

namespace Server.Sql.Object
{
    [Serializable]
    public class SqlInfoData : SqlObject
    {
        public String Name;
        public Double Value;
        #region constructeur
        public SqlInfoData() : base() { }
        #endregion
    }
}
