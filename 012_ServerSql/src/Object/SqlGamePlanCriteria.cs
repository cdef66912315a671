using System;

namespace Server.Sql.Object
{
    /// <summary>
    /// A game-plan situation (TableGamePlanCriteria): down, clock, yards to go, score and field position.
    /// </summary>
    [Serializable]
    public partial class SqlGamePlanCriteria : SqlObject
    {
        public TypeAttempt? TypeAttempt { get; set; }
        public TypeClock? TypeClock { get; set; }
        public TypeYardToCover? TypeYardToCover { get; set; }
        public TypeScore? TypeScore { get; set; }
        public TypePosition? TypePosition { get; set; }
        public TypeFormation? TypeFormation { get; set; }
        public ulong IdTeam { get; set; }
        public TypeGamePlan? TypeGamePlan { get; set; }
        public string Name { get; set; }
    }
}
