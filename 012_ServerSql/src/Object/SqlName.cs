using System;

namespace Server.Sql.Object
{
    /// <summary>
    /// A name read from a list of names, such as the stock city names.
    /// </summary>
    [Serializable]
    public class SqlName : SqlObject
    {
        public string Name;
    }
}
