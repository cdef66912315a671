/*
 * Typed dictionary holding SqlInfoGameClass objects keyed by their Id.
 */
using Server.Sql.Object;

namespace Server.Sql.Object
{
    public class SqlDictionaryInfoGameClass : SqlDictionary<SqlInfoGameClass>
    {
    }
}
