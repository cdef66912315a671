/*
 * Holds the settings SqlHandler reads to build its connection: server and database names,
 * credentials, and the Offline switch between MySQL and SQLite. It also passes database errors to
 * any ExceptionOccured subscribers.
 */
using System;

namespace Server.Sql
{
    public class SqlConnectionParameters
    {
        public delegate void ExceptionOccuredHandler(String additionnalMEssage, Exception e);
        public event ExceptionOccuredHandler ExceptionOccured = null;
        public string ReadServer { get; set; }
        public string WriteServer { get; set; }
        public string Database { get; set; }
        public string DatabaseCommon { get; set; }
        /// <summary>
        /// Both credential properties are read on every access, so an appSettings value wins; the
        /// private field is used only when the key is absent and Get returns null.
        /// </summary>
        public string UserID { get { return System.Configuration.ConfigurationManager.AppSettings.Get("DatabaseUserID") ?? userId; } }
        public string Password { get { return System.Configuration.ConfigurationManager.AppSettings.Get("DatabasePassword") ?? password; } }
        public bool Offline { get; set; }

        // The defaults of the program's DatabaseUserID and DatabasePassword settings (appSettings).
        private String userId = "app_user";
        private String password = "CHANGE_ME";

        /// <summary>
        /// Does nothing when no handler is subscribed.
        /// </summary>
        public void LogException(String additionnalMEssage, Exception _exception)
        {
            if (ExceptionOccured != null)
                ExceptionOccured(additionnalMEssage, _exception);
        }
        
    }
}
