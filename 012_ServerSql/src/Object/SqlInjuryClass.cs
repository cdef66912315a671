using System;

namespace Server.Sql.Object
{
    /// <summary>
    /// A class of injury (TableInjuryClass): its durations and penalties at two levels.
    /// </summary>
    [Serializable]
    public partial class SqlInjuryClass : SqlObject
    {
        public byte? Class { get; set; }
        public byte? DurationLevel1 { get; set; }
        public byte? DurationLevel2 { get; set; }
        public byte? MalusLevel1 { get; set; }
        public byte? MalusLevel2 { get; set; }
    }
}
