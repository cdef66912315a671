/*
 * Carries one manager row: its name, type, links to team, account, image and world, two
 * timestamps, four int columns and five flags, all nullable so a column left unset stays null.
 */
using System;

namespace Server.Sql.Object
{
    /// <summary>
    /// A row of TableManager, as SqlTableManager maps it.
    /// </summary>
    [Serializable]
    public partial class SqlManager : SqlObject
    {
        public string Name { get; set; }
        /// <summary>
        /// Nullable, so a row without a type keeps null instead of the enum's default value.
        /// </summary>
        public TypeManager? Manager { get; set; }
        public DateTime? DateCreation { get; set; }
        public ulong? IdTeam { get; set; }
        public ulong? IdAccount { get; set; }
        public ulong? IdImage { get; set; }
        public DateTime? DateConnection { get; set; }
        public int? CarBuLsLsPr { get; set; }
        public int? CarTtNgScTm { get; set; }
        public int? CarTgGeOfAn { get; set; }
        public int? CarOlMkDfTe { get; set; }
        public uint? Affinity { get; set; }
        public ulong? IdWorld { get; set; }
        /// <summary>
        /// Null here means not set, which stays distinct from false for each of these five flags.
        /// </summary>
        public bool? Titular { get; set; }
        public bool? Roster { get; set; }
        public bool? Training { get; set; }
        public bool? Gameplan { get; set; }
        public bool? Philosophy { get; set; }
    }
}
