using System;

namespace Server.Sql.Object
{
    /// <summary>
    /// The time zone of a world, by which the character creation lists the worlds.
    /// </summary>
    public partial class SqlWorld
    {
        public TypeTimezone? TypeTimezone;
    }
}
