using System;
using Server.Sql;

namespace Client.Pages.Draft
{
    /// <summary>
    /// A draft turn the team holds and the position it means to take there; sorted by turn.
    /// </summary>
    public class SimpleTurn : IComparable<SimpleTurn>
    {
        public int Turn { get; set; }
        public Player_Type PlayerType { get; set; }

        public SimpleTurn(int turn, Player_Type playerType)
        {
            Turn = turn;
            PlayerType = playerType;
        }

        public int CompareTo(SimpleTurn other)
        {
            return Turn.CompareTo(other.Turn);
        }
    }
}
