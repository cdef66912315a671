/*
 * Holds a formation record whose name starts empty and whose game type and assistant bonus type
 * stay null until set; both constructors apply these defaults, and the second also passes its ID
 * to the base.
 */
using System;
using LocalizationLib;
using Client.Utils.Abstract;

namespace Server.Sql.Object
{
    public class SqlFormation : SqlObject
    {
        public string Name;
        public TypeGame? TypeGame;
        public TypeBonusAssitant? TypeBonusAssitant;

        public SqlFormation()
        {
            Name = string.Empty;
            TypeGame = null;
            TypeBonusAssitant = null;
        }

        public SqlFormation(ulong Id) : base(Id)
        {
            Name = string.Empty;
            TypeGame = null;
            TypeBonusAssitant = null;
        }
    }
}
