using System;

namespace Server.Sql.Object
{
    /// <summary>
    /// A player row with the base and potential values SqlTablePlayerAllField also maps.
    /// </summary>
    [Serializable]
    public partial class SqlPlayerAllField : SqlPlayer
    {
        /// <summary>
        /// A new player starts with no previous team, jersey number, fame or former affinity, so
        /// that an insert (SqlTablePlayerAllField.GetValue writes every field) has a value for each.
        /// </summary>
        public SqlPlayerAllField()
        {
            IdTeamPrevious = 0;
            Number = 0;
            Fame = 0;
            AffinityOld = 0;
        }

        public float? Strenght_Base;
        public float? Strenght_Potential;
        public float? Speed_Base;
        public float? Speed_Potential;
        public float? Acceleration_Base;
        public float? Acceleration_Potential;
        public float? Agility_Base;
        public float? Agility_Potential;
        public float? Jumping_Base;
        public float? Jumping_Potential;
        public float? Stamina_Base;
        public float? Stamina_Potential;
        public float? Coordination_Base;
        public float? Intelligence_Base;
        public float? Discipline_Base;
        public float? Arm_Base;
        public float? Hand_Base;
        public float? Foot_Base;
        public float? Kick_Base;
    }
}
