/*
 * Closes SqlDictionary over SqlObjective as a serializable, parameterless type.
 */
using System;

namespace Server.Sql.Object
{
    [Serializable()]
    public class SqlDictionaryObjective : SqlDictionary<SqlObjective>
    {
        public SqlDictionaryObjective() {}
    }
}
