/*
 * Closes SqlDictionary over SqlPrice as a serializable, parameterless type.
 */
using System;

namespace Server.Sql.Object
{
    [Serializable()]
    public class SqlDictionaryPrice : SqlDictionary<SqlPrice>
    {
        public SqlDictionaryPrice():base(){}
    }
}
