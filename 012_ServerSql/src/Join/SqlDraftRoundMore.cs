/*
 * Adds plain fields to a draft round object for the drafted player's name, type and size, and for
 * the names and cities of the team, its university and its high school.
 */
using Server.Sql.Object;

namespace Server.Sql.Join
{
    public sealed class SqlDraftRoundMore : SqlObject
    {
        public string PlayerName;
        public string PlayerSurname;
        public Player_Type? TypePlayer;
        public float? Height;
        public float? Weight;

        public string TeamName;
        public string TeamCity;
        public string TeamUniversityName;
        public string TeamUniversityCity;
        public string TeamHighSchoolName;
        public string TeamHighSchoolCity;
    }
}
