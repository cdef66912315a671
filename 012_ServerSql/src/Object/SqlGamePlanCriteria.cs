using System;

namespace Server.Sql.Object
{
    /// <summary>
    /// A game-plan situation (TableGamePlanCriteria): down, clock, yards to go, score and field position.
    /// Each criterion's 0 (Empty, NONE) is any; the criteria with all of them 0 is the general plan.
    /// </summary>
    [Serializable]
    public partial class SqlGamePlanCriteria : SqlObject
    {
        public TypeAttempt TypeAttempt { get; set; }
        public TypeClock TypeClock { get; set; }
        public TypeYardToCover TypeYardToCover { get; set; }
        public TypeScore TypeScore { get; set; }
        public TypePosition TypePosition { get; set; }
        public TypeFormation TypeFormation { get; set; }
        public ulong IdTeam { get; set; }
        public TypeGamePlan TypeGamePlan { get; set; }
        public string Name { get; set; }
    }
}
