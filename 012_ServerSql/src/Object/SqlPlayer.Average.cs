using System;

namespace Server.Sql.Object
{
    /// <summary>
    /// The values the game rules (006_Tool's Average, PlayersAverage and Salary) read off a player
    /// besides its columns: its type, and the average and playbook knowledge kept with it.
    /// </summary>
    public partial class SqlPlayer
    {
        /// <summary>Weighted three times into the player's average; 0 until it is set.</summary>
        public float Average;

        /// <summary>A starter's playbook knowledge; a thirty-third of it adds to the average.</summary>
        public float Knowledge;

        /// <summary>The player's type; Undefined while IdPlayerType is null.</summary>
        public Player_Type PlayerType
        {
            get { return IdPlayerType.GetValueOrDefault(); }
        }
    }
}
