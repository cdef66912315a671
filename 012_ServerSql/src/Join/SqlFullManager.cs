using System;
using Server.Sql.Object;

namespace Server.Sql.Join
{
    /// <summary>
    /// A manager with the rows joined to it.
    /// </summary>
    [Serializable]
    public partial class SqlFullManager : SqlManager
    {
    }
}
