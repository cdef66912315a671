/*
 * Closes SqlDictionary over SqlTeam as a serializable, parameterless type.
 */
using System;

namespace Server.Sql.Object
{
    [Serializable()]
    public class SqlDictionaryTeam: SqlDictionary<SqlTeam>
    {
        public SqlDictionaryTeam() {}
    }
}
