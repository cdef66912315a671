/*
 * Serializable game plan variant that adds a nullable PlayVsKick byte to SqlGamePlan. The
 * parameterless and team/criteria constructors start it at 0.
 */
using System;

namespace Server.Sql.Object
{
    [Serializable]
    public class SqlGamePlanSpecial : SqlGamePlan
    {
        public System.Nullable<System.Byte> PlayVsKick;

        #region Constructor

        public SqlGamePlanSpecial():base()
        {
            PlayVsKick = 0;
        }

        /// <summary>
        /// Does not chain to this(), so PlayVsKick stays null with this constructor.
        /// </summary>
        public SqlGamePlanSpecial(System.UInt64 id)
        {
            this.Id = id;
        }


        public SqlGamePlanSpecial(System.UInt64 idTeam, System.UInt64 idCriteria):this()
        {
            this.IdTeam = idTeam;
            this.IdCriteria = idCriteria;
        }
        #endregion
    }
}
