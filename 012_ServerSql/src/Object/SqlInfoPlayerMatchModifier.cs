using System;

namespace Server.Sql.Object
{
    /// <summary>
    /// A match modifier a player of a team carries into his next match (leader, fit, analysed...).
    /// </summary>
    [Serializable]
    public class SqlInfoPlayerMatchModifier : SqlObject
    {
        public uint? IdTeam;
        public ulong IdPlayer;
        public TypeMatchModifier TypeMatchModifier;
    }
}
