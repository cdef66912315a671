using System;

namespace Server.Sql.Object
{
    /// <summary>
    /// A training a manager sets for a team (TableTraining).
    /// </summary>
    [Serializable]
    public partial class SqlTraining : SqlObject
    {
        public ulong? IdTeam { get; set; }
        public TypeManager? TypeManager { get; set; }
        public TypeTraining? TypeTraining { get; set; }
        public ulong? IdPlayer { get; set; }
        public ulong? IdGame { get; set; }
        public TypePlayerGroup? TypePlayerGroup1 { get; set; }
        public TypePlayerGroup? TypePlayerGroup2 { get; set; }
    }
}
