namespace Server.Sql.Object {
    using System;

    /// <summary>Light version of GamePlan</summary>
    [System.Serializable]
    public class SqlGamePlanLight : SqlObject {
        /** Team get Id GamePlan */
        public ulong? IdTeam;
        /** TypePlaybook for this gameplan */
        public TypeGameClass? TypePlaybook;
        /// <summary>
        /// Each pair is kept as a single int. Its range and meaning are not set here.
        /// </summary>
        public int? PassRun;
        public int? TackleLine;
        public int? DirectFeint;
        public int? HbFb;
        public int? ShortLong;
        public int? BlitzNoYes;
        public int? ZoneMan;
        public SqlGamePlanLight()
            : base() {
        }
    }
}
