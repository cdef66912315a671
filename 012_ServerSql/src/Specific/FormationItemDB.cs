using System;
using Server.Sql.Object;

namespace Server.Sql.Specific
{
    /// <summary>
    /// One player's place in a formation (Formation_Item): his type, number and position on the
    /// field, X across and Y along it.
    /// </summary>
    [Serializable]
    public class FormationItemDB : SqlObject
    {
        public int ID;
        public int IdFormation;
        public Player_Type PlayerType;
        public int Number;
        public double X;
        public double Y;
    }
}
