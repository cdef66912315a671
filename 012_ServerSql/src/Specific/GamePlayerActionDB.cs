using System;
using Server.Sql.Object;

namespace Server.Sql.Specific
{
    /// <summary>
    /// One action a player of a formation takes in a play (Game_Player_Actions): the playbook
    /// action, its two arguments and its place in the player's sequence.
    /// </summary>
    [Serializable]
    public class GamePlayerActionDB : SqlObject
    {
        public int ID;
        public int IdGame;
        public int IdFormationItem;
        public int IdPlaybookActions;
        public string Arg1;
        public string Arg2;
        public int Order;
    }
}
