using System;

namespace Server.Sql.Object
{
    /// <summary>
    /// A row of TypeBonusHC: a head coach's bonus, its value and the general-manager bonus it belongs to.
    /// </summary>
    [Serializable]
    public partial class SqlBonusHC : SqlObject
    {
        public string Constant { get; set; }
        public byte? Value { get; set; }
        public byte? IdTypeBonusGM { get; set; }
    }
}
