/*
 * Keeps one shared object, created on first use, that carries a database-in-use flag and a table
 * of query text keyed by query type; callers read and change both directly.
 */
namespace Server.Sql
{
    using System.Collections.Generic;

    public class SqlAccess
    {
        private static SqlAccess _instance;
        private bool dbUsed;
        /// <summary>
        /// Each TypeQuery key holds at most one query string.
        /// </summary>
        public Dictionary<TypeQuery, string> ListQueryToDo = new Dictionary<TypeQuery, string>();

        public static SqlAccess Instance
        {
            get
            {
                // The object is built on the first read only, so every later read returns that
                // same object.
                if (_instance == null)
                {
                    _instance = new SqlAccess();
                }
                return _instance;
            }
        }

        public bool IsDBUsed
        {
            get
            {
                return this.dbUsed;
            }
            set
            {
                this.dbUsed = value;
            }
        }
    }
}
