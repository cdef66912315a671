using System;
using Server.Sql.Object;

namespace Server.Sql.Specific
{
    /// <summary>
    /// Typed collection of the playbook actions' argument types, keyed by action id.
    /// </summary>
    [Serializable()]
    public class SqlDictionaryActionArgType : SqlDictionary<ActionArgType>
    {
        public SqlDictionaryActionArgType() {}
    }
}
