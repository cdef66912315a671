namespace Server.Sql.Filter
{
    using System;

    /// <summary>
    /// Filter of the draft players; its callers select by id alone.
    /// </summary>
    [Serializable]
    public class SqlFilterDraftPlayer : SqlFilter
    {
    }
}
