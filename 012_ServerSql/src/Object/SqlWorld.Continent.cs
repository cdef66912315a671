namespace Server.Sql.Object
{
    /// <summary>
    /// The continent of a world (TableWorld.TypeContinent), by which ToolTeam picks the cities of
    /// its teams.
    /// </summary>
    public partial class SqlWorld
    {
        public byte? TypeContinent;
    }
}
