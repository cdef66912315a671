using System;

namespace Server.Sql.Object
{
    /// <summary>
    /// A row of TypeBonusAssitant: an assistant's bonus, its value and the head-coach bonus it belongs to.
    /// </summary>
    [Serializable]
    public partial class SqlBonusAssitant : SqlObject
    {
        public string Constant { get; set; }
        public byte? Value { get; set; }
        public byte? IdTypeBonusHC { get; set; }
    }
}
