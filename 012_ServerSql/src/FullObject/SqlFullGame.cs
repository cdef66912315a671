using System;
using System.Collections.Generic;
using Server.Sql.Object;

namespace Server.Sql.FullObject
{
    /// <summary>
    /// A play with its type, formation, class tags and formation flags, as SqlJoinGame folds them.
    /// </summary>
    [Serializable]
    public partial class SqlFullGame : SqlObject
    {
        public string Name { get; set; }
        public ulong IdGameTypeGroup { get; set; }
        public ulong IdGameType { get; set; }
        public ulong IdFormation { get; set; }
        public string NameFormation { get; set; }
        public int ReceiverCount { get; set; }
        public TypeGameGeneral TypeGameGeneral { get; set; }
        public TypeGameSpecific TypeGameSpecific { get; set; }
        public List<TypeGameClass> ListGameClass { get; set; }
        public List<TypeFormation> ListFormation { get; set; }
    }
}
