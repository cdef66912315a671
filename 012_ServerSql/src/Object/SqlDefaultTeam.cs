using System;

namespace Server.Sql.Object
{
    /// <summary>
    /// A stock team name, given to generated teams and given back when a manager leaves.
    /// </summary>
    [Serializable]
    public class SqlDefaultTeam : SqlObject
    {
        public string Name;
    }
}
