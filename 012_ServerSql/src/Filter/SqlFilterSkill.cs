using System;

namespace Server.Sql.Filter
{
    /// <summary>
    /// Filter of table Skill; its callers select one skill by the base Id.
    /// </summary>
    [Serializable]
    public class SqlFilterSkill : SqlFilter
    {
    }
}
