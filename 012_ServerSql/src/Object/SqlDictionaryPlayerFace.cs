/*
 * Closes SqlDictionary over SqlPlayerFace as a serializable, parameterless type.
 */
using System;

namespace Server.Sql.Object
{
    [Serializable()]
    public class SqlDictionaryPlayerFace : SqlDictionary<SqlPlayerFace>
    {
        public SqlDictionaryPlayerFace() {}
    }
}
