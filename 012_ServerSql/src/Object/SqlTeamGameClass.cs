using System;

namespace Server.Sql.Object
{
    /// <summary>
    /// One class of one of a team's games: a TableTeamGame row joined with InfoGameClass.
    /// </summary>
    [Serializable]
    public class SqlTeamGameClass : SqlObject
    {
        public ulong IdGame;
        public TypeGameClass GameClass;
    }
}
