using System;

namespace Server.Sql.Object
{
    /// <summary>
    /// A team's defensive game plan for one criteria. Each value is the share, 0 to 100, given to
    /// the first class of its pair.
    /// </summary>
    [Serializable]
    public class SqlGamePlanDefensive : SqlGamePlan
    {
        public byte? WithoutBlitzVsWith;
        public byte? DbBlitzVsLbBlitz;
        public byte? DlGapCVsDlRush;
        public byte? ZoneCoverVsManCover;
        public byte? ManBumpVsManShader;
        public byte? ZoneBlitzVsLbCover;
        public TypeFormation? TypeFormation;

        public SqlGamePlanDefensive()
        {
            TypeGamePlan = TypeGamePlan.DEFENSE;
        }

        public SqlGamePlanDefensive(ulong id)
            : this()
        {
            Id = id;
        }

        public SqlGamePlanDefensive(ulong idTeam, ulong idCriteria)
            : base(idTeam, idCriteria)
        {
            TypeGamePlan = TypeGamePlan.DEFENSE;
        }
    }
}
