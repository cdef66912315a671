/*
 * Holds one name row, with a byte part and its text, and a dictionary type for sets of these rows.
 */
using Server.Sql.Object;
using System;

namespace ToolDB.Utils.Sql.Object
{
    public class SqlDictionaryPlayerName : SqlDictionary<SqlPlayerName>
    {
        public SqlDictionaryPlayerName()
        { }
    }

    public class SqlPlayerName : SqlObject
    {
        public byte Part;
        public string Name;
    }
}
