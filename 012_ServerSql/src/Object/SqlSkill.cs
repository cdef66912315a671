using System;

namespace Server.Sql.Object
{
    /// <summary>
    /// A player skill (table Skill): its name and the one or two characteristics it raises, with
    /// the bonus for each.
    /// </summary>
    [Serializable]
    public class SqlSkill : SqlObject
    {
        public string Name;
        // The player type the skill belongs to; 0 or below, -type, marks a skill of every type but that one (CharacteristicsGenerator).
        public int IdPlayerType;
        public TypeCarac? IdCaracOne;
        public float? BonusCaracOne;
        public TypeCarac? IdCaracTwo;
        public float? BonusCaracTwo;
    }
}
