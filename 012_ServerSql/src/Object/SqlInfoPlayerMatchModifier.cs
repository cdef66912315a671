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
        public ulong? IdPlayer;
        public TypeMatchModifier TypeMatchModifier;
        // The player's name and position, as the client's training screen shows them.
        public string Name;
        public string Surname;
        public Player_Type? TypePlayer;
    }
}
