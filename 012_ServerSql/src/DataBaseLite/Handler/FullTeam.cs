using System;

namespace DataBaseLite.Handler
{
    /// <summary>
    /// A team with everything shown with it. The draft rows carry it; its members are the data
    /// service's (002), added there in another part of this partial class.
    /// </summary>
    [Serializable]
    public partial class FullTeam
    {
    }
}
