/*
 * Serializable record of an application server's name, last heartbeat time and status code.
 */
using System;

namespace Server.Sql.Object
{
    [Serializable]
    public class SqlAppServer : SqlObject
    {
        public string Name;
        public DateTime HeartBeat;
        public uint Status;
    }
}
