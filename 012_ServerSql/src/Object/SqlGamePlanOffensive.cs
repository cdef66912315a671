using System;

namespace Server.Sql.Object
{
    /// <summary>
    /// A team's offensive choices for one game-plan situation (TableGamePlanOffensive).
    /// </summary>
    [Serializable]
    public partial class SqlGamePlanOffensive : SqlObject
    {
        public ulong? IdTeam { get; set; }
        public ulong? IdCriteria { get; set; }
        public byte? PassVsRun { get; set; }
        public byte? TackleVsLine { get; set; }
        public byte? DirectVsFeint { get; set; }
        public byte? RbVSFb { get; set; }
        public byte? BlockVSTrace { get; set; }
        public byte? ShortVsMiddleLong { get; set; }
        public TypeFormation? TypeFormation { get; set; }
    }
}
