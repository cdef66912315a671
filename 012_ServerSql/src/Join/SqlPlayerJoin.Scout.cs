namespace Server.Sql.Join
{
    /// <summary>The draft list's scouting state of a player (DraftPlayerListView).</summary>
    public partial class SqlPlayerJoin
    {
        public bool IsBeingScouted { get; set; }
        public bool CanBeScouted { get; set; }
    }
}
