namespace Server.Tool
{
    using System;
    using System.Diagnostics;


    public class FrontPageLogger
    {
        #region Enum
        // Type de LOG
        public enum TypeLog
        {
            UNDEFINED = 0,
            LOCK = 1,
            INSERT = 2,
            QUERY_EXECUTE = 3,
            QUERY_BUILD = 4,
            NON_QUERY = 5,
            BIND = 6,
            NULL_POINTER = 7,
            EXCEPTION = 8,
            INTRUDER = 9,
            EMAIL = 10,
            // Kinds the data service (002_DataBaseLite) logs.
            ERROR_DATA = 11,
            FIXME = 12,
            // Kind the game rules (006_Tool's Budget) log.
            Server = 13
        }
        #endregion Enum

        #region Attribut
        private static EventSourceCreationData eventData = new EventSourceCreationData("Frontpage", "Frontpage-Server");
        #endregion Attribut

        #region Fonction
        #region public WriteToEventLog

        #region 修改的
        /// <summary>
        /// Both overloads have empty bodies, so WriteError and WriteInfo write nothing to the event
        /// log. The eventData source definition is never registered here.
        /// </summary>
        public static void WriteToEventLog(string strLogEntry, EventLogEntryType eType, int id)
        {
        }

        /// <summary>
        /// Reads the status and discards it. A null _info still throws, because the property is
        /// read before anything else.
        /// </summary>
        public static void WriteToEventLog(StatusInfo _info)
        {
            var status = _info.Status;
        }
        #endregion

        /// <summary>
        /// Fonction écrivant dans le log un message d'erreur.
        /// </summary>
        /// <param name="strLogEntry"></param>
        public static void WriteError(string strLogEntry, TypeLog typeLog)
        {
            // The TypeLog value becomes the event id, for example EXCEPTION gives id 8.
            // Renumbering the enum changes the ids used by existing callers.
            WriteToEventLog(strLogEntry, EventLogEntryType.Error, (int)typeLog);
        }

        /// <summary>
        /// Fonction écrivant dans le log un message d'information.
        /// </summary>
        /// <param name="strLogEntry"></param>
        public static void WriteInfo(string strLogEntry)
        {
            // Information entries always use event id 0, which is also the value of UNDEFINED.
            WriteToEventLog(strLogEntry, EventLogEntryType.Information, 0);
        }
        #endregion
        #endregion
    }
}
