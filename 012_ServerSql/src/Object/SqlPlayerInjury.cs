/*
 * Serializable injury record for a player. The fields after the JOIN marker are filled from joined
 * player and team data, not from the injury row itself.
 */
using System;

namespace Server.Sql.Object
{
    [Serializable]
    public class SqlPlayerInjury : SqlObject
    {
        public ulong? IdPlayer;
        public TypeInjury? TypeInjury;
        public float? Duration;
        public bool? IsSerious;
        public bool? TimeOff;

        // JOIN
        public Player_Type Position;
        public string Name;
        public string Surname;
        public string TeamName;
        public ulong? IdTeam;
        public uint? Day;
    }
}
