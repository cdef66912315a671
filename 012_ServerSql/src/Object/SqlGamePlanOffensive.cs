using System;

namespace Server.Sql.Object
{
    /// <summary>
    /// A team's offensive choices for one game-plan situation (TableGamePlanOffensive).
    /// </summary>
    [Serializable]
    public partial class SqlGamePlanOffensive : SqlGamePlan
    {
        public byte? PassVsRun { get; set; }
        public byte? TackleVsLine { get; set; }
        public byte? DirectVsFeint { get; set; }
        public byte? RbVSFb { get; set; }
        public byte? BlockVSTrace { get; set; }
        public byte? ShortVsMiddleLong { get; set; }
        public TypeFormation? TypeFormation { get; set; }

        public SqlGamePlanOffensive()
        {
            TypeGamePlan = TypeGamePlan.OFFENSE;
        }

        public SqlGamePlanOffensive(ulong id)
            : this()
        {
            Id = id;
        }

        /// <summary>
        /// A new plan: each share at the middle (50) and no formation, the values
        /// SqlTableGamePlanOffensive writes as they are.
        /// </summary>
        public SqlGamePlanOffensive(ulong idTeam, ulong idCriteria)
            : base(idTeam, idCriteria)
        {
            TypeGamePlan = TypeGamePlan.OFFENSE;
            PassVsRun = TackleVsLine = DirectVsFeint = RbVSFb = BlockVSTrace = ShortVsMiddleLong = 50;
            TypeFormation = Server.Sql.TypeFormation.Empty;
        }
    }
}
