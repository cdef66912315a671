using System;

namespace Server.Sql.Object
{
    /// <summary>
    /// One general manager bonus of TypeBonusGM: its constant, its value and whether it is an
    /// offense or a defense bonus.
    /// </summary>
    [Serializable]
    public class SqlBonusGM : SqlObject
    {
        public string Constant;
        public byte? Value;
        public bool? IsOffense;
    }
}
