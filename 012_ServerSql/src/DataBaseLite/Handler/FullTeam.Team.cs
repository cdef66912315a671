using System;
using Server.Sql.Object;

namespace DataBaseLite.Handler
{
    /// <summary>
    /// The team row and the pictures the team creation sends with it: its emblem, written to the
    /// team's icon, and its jersey, written to its motif. A null picture is left unchanged.
    /// </summary>
    public partial class FullTeam
    {
        public SqlTeam sqlTeam;
        public SqlImage sqlImageEmblem;
        public SqlImage sqlImageJersey;
    }
}
