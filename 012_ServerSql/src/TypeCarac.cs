namespace Server.Sql {
    /// <summary>
    /// A player characteristic a skill raises (Skill.IdCaracOne, IdCaracTwo). 0 is no characteristic.
    /// </summary>
    [System.Serializable]
    public enum TypeCarac {
        Acceleration = 1,
        Agility,
        Arm,
        Coordination,
        Discipline,
        Foot,
        Hand,
        Height,
        Intelligence,
        Jumping,
        Kick,
        Life_Style,
        Moral,
        Playmaker,
        Resistance,
        Speed,
        Stamina,
        Strenght,
        Weight,
        Work_Ethic
    }
}
