namespace Server.Sql.Common
{
    /// <summary>
    /// A shift in days, taken by the provider's BigTurtleBattleFunc operation, which reads no value
    /// of it.
    /// </summary>
    public enum OffsetDay
    {
    }
}
