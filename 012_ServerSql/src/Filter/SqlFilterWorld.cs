namespace Server.Sql.Filter
{
    using System;

    /// <summary>
    /// Filter of the worlds (TableWorldAddress, TableWorld) by id; with no id, every world.
    /// </summary>
    [Serializable]
    public class SqlFilterWorld : SqlFilter
    {
    }
}
