using System;
using System.Collections.Generic;

namespace Server.Sql.Specific
{
    /// <summary>
    /// One play as sent to the playbook display: its players, each with its actions and routes.
    /// </summary>
    [Serializable]
    public class SilverGame
    {
        public int idGame;
        public List<SilverPlayer> vectorPlayer;

        public SilverGame(int idGame)
        {
            this.idGame = idGame;
            vectorPlayer = new List<SilverPlayer>();
        }

        public void AddSilverPlayer(SilverPlayer silverPlayer)
        {
            vectorPlayer.Add(silverPlayer);
        }
    }
}
