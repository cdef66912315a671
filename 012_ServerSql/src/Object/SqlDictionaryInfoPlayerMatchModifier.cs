/*
 * Serializable typed collection of the match modifiers players carry into matches.
 */
using System;

namespace Server.Sql.Object
{
    [Serializable]
    public class SqlDictionaryInfoPlayerMatchModifier : SqlDictionary<SqlInfoPlayerMatchModifier>
    {
    }
}
