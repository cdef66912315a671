using System;

namespace Server.Sql.Object
{
    /// <summary>
    /// A SqlManager made from its id alone, as the data service builds one to update a single row.
    /// </summary>
    public partial class SqlManager
    {
        public SqlManager() { }

        public SqlManager(ulong id) : base(id) { }
    }
}
