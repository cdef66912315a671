namespace Server.Sql.Object {
    using System;

    /// <summary>Sql.Object Mail for one id team</summary>
    [System.Serializable]
    public class SqlMailRecipient : SqlObject {
        /** id mail object emitter */
        public ulong? IdMail;
        /** id team recipient */
        public ulong? IdToTeam;
        /** If the mail receipt or not bye the Emitter */
        public bool? Recept;
        public SqlMailRecipient()
            : base() {
        }
    }
}
