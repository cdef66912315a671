/*
 * Serializable SqlObject holding separate read and write server and database names plus two
 * application server ids.
 */
using System;

namespace Server.Sql.Object
{
    [Serializable]
    public class SqlWorldAddress : SqlObject
    {
        public string ServerRead;
        public string ServerWrite;
        public string DatabaseRead;
        public string DatabaseWrite;
        public UInt32 IdAppServer;
        public UInt32 IdAppServerOrigin;
    }
}
