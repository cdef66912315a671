/*
 * Holds one playbook game: its name, formation id, formation type and group, and its list of
 * players. It can also count games by formation group. Both constructors create an empty
 * GamePlayers list, so players can be added right away. ID can only be set through the first
 * constructor.
 */
using System;
using System.Collections.Generic;

namespace SimulationServer.PlaybookDefinition
{
    [Serializable]
    public class Game
    {
        public int ID { get; private set; }
        public string Name { get; set; }
        public int FormationID { get; set; }
        public Server.Sql.TypeGame FormationType { get; set; }
        public Server.Sql.TypeGameGroup FormationGroup { get; set; }
        public List<GamePlayer> GamePlayers { get; set; }

        public Game(int ID, string name, int formationID)
        {
            this.ID = ID;
            Name = name;
            FormationID = formationID;
            GamePlayers = new List<GamePlayer>();
        }

        public Game()
        {
            GamePlayers = new List<GamePlayer>();
        }

        ~Game()
        {
            Name = null;
            GamePlayers = null;
        }

        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// Counts the entries whose FormationGroup equals group; an empty list gives 0.
        /// </summary>
        public static int CountTypeGame(List<Game> games, Server.Sql.TypeGameGroup group)
        {
            int result = 0;
            foreach (Game game in games)
            {
                if (game.FormationGroup == group)
                    ++result;
            }

            return result;
        }
    }
}
