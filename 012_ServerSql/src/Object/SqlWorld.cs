using System;

namespace Server.Sql.Object
{
    /// <summary>
    /// A game world.
    /// </summary>
    [Serializable]
    public partial class SqlWorld : SqlObject
    {
    }
}
