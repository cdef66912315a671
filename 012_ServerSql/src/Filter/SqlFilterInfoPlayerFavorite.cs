namespace Server.Sql.Filter
{
    using System;

    /// <summary>
    /// Filter of TableInfoPlayerFavorite, the favourite players of a team.
    /// </summary>
    [Serializable]
    public class SqlFilterInfoPlayerFavorite : SqlFilterInfoPlayerOrder
    {
    }
}
