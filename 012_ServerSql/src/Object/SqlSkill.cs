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
        public TypeCarac? IdCaracOne;
        public float? BonusCaracOne;
        public TypeCarac? IdCaracTwo;
        public float? BonusCaracTwo;
    }
}
