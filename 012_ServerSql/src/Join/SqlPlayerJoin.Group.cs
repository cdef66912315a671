namespace Server.Sql.Join
{
    /// <summary>
    /// The player's position group, bound by SqlJoinPlayerGroup.
    /// </summary>
    public partial class SqlPlayerJoin
    {
        public TypePlayerGroup TypePlayerGroup;
    }
}
