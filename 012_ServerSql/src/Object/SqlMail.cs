namespace Server.Sql.Object {
    using System;

    /// <summary>Sql.Object Mail</summary>
    [System.Serializable]
    public class SqlMail : SqlObject {
        /// <summary>
        /// Date is nullable, so a mail read or built without a date has no time stamp.
        /// </summary>
        public DateTime? Date;
        /** id team emitter */
        public ulong? IdFromTeam;
        /** Subject */
        public string Subject;
        /** Mail text*/
        public string Mail;
        public SqlMail()
            : base() {
        }
    }
}
