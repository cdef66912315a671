using System;

namespace Server.Sql.Object
{
    /// <summary>
    /// The replay recorded for a match.
    /// </summary>
    [Serializable]
    public partial class SqlStatReplay : SqlObject
    {
    }
}
