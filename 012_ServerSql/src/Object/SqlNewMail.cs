namespace Server.Sql.Object {
    using System;
    using System.Collections.ObjectModel;
    /// <summary>Sql.Object new Mail</summary>
    [System.Serializable]
    public class SqlNewMail : SqlObject {
        /** ids of the recipient teams */
        public ObservableCollection<ulong> IdToTeams;
        /** Subject */
        public string Subject;
        /** Mail text*/
        public string Mail;
        /// <summary>
        /// FromTeamId is not nullable, so it defaults to 0 when never set.
        /// </summary>
        public ulong FromTeamId;
        public SqlNewMail()
            : base() {
        }
    }
}
