/*
 * Closes SqlDictionary over SqlFullManager as a serializable, parameterless type.
 */
using System;
using Server.Sql.Join;

namespace Server.Sql.Object
{
    [Serializable()]
    public class SqlDictionaryFullManager: SqlDictionary<SqlFullManager>
    {
        public SqlDictionaryFullManager(){}
    }
}
