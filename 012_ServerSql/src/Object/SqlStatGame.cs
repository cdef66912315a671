/*
 * A serializable per-game statistics record in which every field is nullable, so a partly filled
 * instance can be carried.
 */
namespace Server.Sql.Object {
    using System;
    
    /// <summary>Statistic Game object</summary>
    [System.Serializable]
    public class SqlStatGame : SqlObject {
        
        public ulong? IdStatQuarter;
        public int? IdGameLocal;
        public int? IdGameVisitor;
        public float? ProgressionLocal;
        public float? ProgressionVisitor;
        public uint? IdTeamLocal;
        public uint? IdTeamVisitor;
        public ushort? Season;
        public TypeDay? Week;
        public SqlStatGame()
            : base() {
            // The default constructor starts IdStatQuarter at 0 rather than null, and the other
            // constructor takes it from the caller.
            this.IdStatQuarter = 0;
        }
        public SqlStatGame(ulong IdStatQuarter)
            : base() {
            this.IdStatQuarter = IdStatQuarter;
        }
    }
}
