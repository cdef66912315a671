/*
 * Serializable record pairing a name with a TypeManager value.
 */
using System;

namespace Server.Sql.Object
{
    [Serializable]
    public class SqlObjective : SqlObject
    {
        public String Name;
        public TypeManager Manager;
    }
}
