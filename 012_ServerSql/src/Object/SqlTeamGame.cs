using System;

namespace Server.Sql.Object
{
    /// <summary>
    /// A team's change to one playbook class: a game added (Operation above 0) or removed
    /// (Operation below 0) from the class defaults.
    /// </summary>
    [Serializable]
    public class SqlTeamGame : SqlObject
    {
        public uint? IdTeam;
        public ulong IdGame;
        public TypeGameClass? TypePlaybook;
        public int Operation;
    }
}
