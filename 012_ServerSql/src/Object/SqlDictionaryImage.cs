/*
 * Closes SqlDictionary over SqlImage as a serializable, parameterless type.
 */
using System;

namespace Server.Sql.Object
{
    [Serializable()]
    public class SqlDictionaryImage : SqlDictionary<SqlImage>
    {
        public SqlDictionaryImage() {}
    }
}
