/*
 * Holds shared tuning values for the field, scoring, penalties, block and tackle timing and player
 * logic. Most distances are written in yards and converted through Tools.YardToMeter; a few are
 * raw numbers. Many behaviours use a group of three values: an angle, a step count and a distance.
 * Static field initializers run in the order they appear, so a value built from another must come
 * after it.
 */
using SimulationServer.Simulation.Events;
using SimulationServer.Utils;
namespace SimulationServer.Simulation
{
    /// <summary>
    /// Classe contenant l'ensemble des constantes FI & FSM
    /// </summary>
    public class Constant
	{
        /// <summary>
        /// A five-decimal float value, not Math.PI, so angle math that uses it stays in float.
        /// </summary>
        public static readonly float PI = 3.14159F;

		/// <summary>
		/// 120 yards is the 100-yard playing field plus two end zones of EndZoneWidth, 10 yards
		/// each.
		/// </summary>
		public static readonly float FieldLength = Tools.YardToMeter(120);
		public static readonly float FieldWidth = Tools.YardToMeter(53.3F);
		public static readonly float EndZoneWidth = Tools.YardToMeter(10);
		public static readonly float RedZoneWidth = Tools.YardToMeter(20);
        /// <summary>
        /// Must stay below FieldLength and FieldWidth: moved above them, these would read 0 at
        /// initialization. FieldLength is 120 yards, so the half is 60 yards.
        /// </summary>
        public static readonly float FieldLengthHalf = Constant.FieldLength / 2;
        public static readonly float FieldWidthHalf = Constant.FieldWidth / 2;
        public static readonly float DefaultCheckDistance = Tools.YardToMeter(1);
        /// <summary>
        /// Unlike the converted distances around it, this value is not passed through YardToMeter.
        /// </summary>
        public static readonly float PlayerWidth = 0.8F;

        public static readonly int MaxDowns = 4;
        /// <summary>
        /// A raw 10 with no YardToMeter conversion, so its unit is set by the code that compares
        /// against it.
        /// </summary>
        public static readonly float MinYardProgress = 10F;

        /// <summary>
        /// Point values per scoring play; the two-point try and the safety are both worth 2.
        /// </summary>
        public static readonly int ScoreTouchDown = 6;
        public static readonly int ScoreFieldGoal = 3;
        public static readonly int ScoreSafety = 2;
        public static readonly int ScoreTwoPoint = 2;
        public static readonly int ScoreExtraPoint = 1;

        /// <summary>
        /// Static but not readonly, so any code can change these at runtime; the penalty distances
        /// below are the same.
        /// </summary>
        public static int MaxQuarter = 5;
        public static int QuarterDuration = 15;

        public static readonly float OffsetTouchback = Tools.YardToMeter(20);
        public static readonly float OffsetTouchdown = Tools.YardToMeter(3);

		public static readonly float KickOffStartY = Tools.YardToMeter(20);

        public static readonly float BlockOffStepTime = 0.5F;
        public static readonly float BlockDefStepTime = 0.4F;

        public static readonly float RunBlockOffStepTime = 0.55F;
        public static readonly float RunBlockDefStepTime = 0.6F;

        public static readonly float BlockOffFailedStepTime = 0.5F;
        public static readonly float BlockDefFailedStepTime = 0.0F;

        /// <summary>
        /// Penalty yardages kept as plain ints, not converted to meters.
        /// </summary>
        public static int HoldingDistance = 10;
        public static int DelayOfGameDistance = 5;
        public static int OffsideDistance = 5;
        public static int PersonalDistance = 15;
        public static int IllegalUseOfHandsDistance = 5;

        /// <summary>
        /// Each reduction pairs with the duration just above it. These reductions are fractions
        /// (0.3), while RaffutSlowDownPercent and BreakTackleSlowDownPercent use a 0 to 100 scale.
        /// </summary>
        public static readonly float BallReceivingSpeedReductionTime = 2.0f;
        public static readonly float BallReceivingSpeedReduction = 0.3f; // pourcentage

        public static readonly float TackleResistSpeedReductionTime = 2.0f;
        public static readonly float TackleResistSpeedReduction = 0.3f; // pourcentage

        /// <summary>
        /// Announcement parameters: angles are written as numbers up to 180 (the same scale as
        /// AngleRun), and NbStep counts go with them.
        /// </summary>
        public static readonly float AnglePassProtectAnnouncement = 180;
        public static readonly float AnglePushAnnouncement = 90;
        /// <summary>
        /// 16 steps here, against 32 for pass view and 5 to 10 for the other groups.
        /// </summary>
        public static readonly int NbStepBlockAnnouncement = 16;
        public static readonly float DistanceBlockAnnouncement = Tools.YardToMeter(7);

        public static readonly float OpponentNearCancelTime = 0.25f;
        public static readonly float OpponentNearReceiverTime = 0.5f;
        public static readonly float OpponentNearLauncherTime = 0.75f;

        /// <summary>
        /// 95 is on the 0 to 100 percentage scale, not a 0 to 1 fraction.
        /// </summary>
        public static readonly float PassSuccessPercentageClampedValue = 95;

        public static readonly float BackPedalTargetDistance = Tools.YardToMeter(0.1f);
        public static readonly float RouteCheckDistance = Tools.YardToMeter(0.5f);

        /// <summary>
        /// Raw value with no YardToMeter conversion.
        /// </summary>
        public static readonly float LinemanMaxDistanceFromLine = 1.5F;

        /// <summary>
        /// Each run block, screen and pass protection group sets angle, step count and distance
        /// together, so a change usually means updating all three.
        /// </summary>
        public static readonly float AngleRunBlockNear = 45;
        public static readonly int NbStepRunBlockNear = 7;
        public static readonly float DistanceRunBlockNear = Tools.YardToMeter(4);

        public static readonly float AngleScreen = 140;
        public static readonly int NbStepScreen = 5;
        public static readonly float DistanceScreen = Tools.YardToMeter(2);

        public static readonly float AngleRunBlockLead = 27.5f;
        public static readonly int NbStepRunBlockLead = 5;
        public static readonly float DistanceRunBlockLead = Tools.YardToMeter(2);

        public static readonly float AngleRunBlockPush = 45;
        public static readonly int NbStepRunBlockPush = 7;
        public static readonly float DistanceRunBlockPush = Tools.YardToMeter(7);

        /// <summary>
        /// The SP block and run groups have an angle and a distance but no step count.
        /// </summary>
        public static readonly float AngleSPBlock = 90;
        public static readonly float DistanceSPBlock = Tools.YardToMeter(8);

        public static readonly float AnglePassProtection = 150;
        public static readonly int NbStepPassProtection = 7;
        public static readonly float DistancePassProtection = Tools.YardToMeter(4);

        public static readonly float AngleRun = 180;
        public static readonly float DistanceRun = Tools.YardToMeter(7);

		/// <summary>
		/// A raw value equal to PlayerWidth, not converted from yards.
		/// </summary>
		public static readonly float DistanceToBlock = 0.8F;

        #region OffPlayerLogic
        public static readonly float LongSnapMinDistance = Tools.YardToMeter(1.0F);
        #endregion //OffPlayerLogic

        //=================//
        // RAFFUT          //
        //=================//
        public static readonly float RaffutSlowDownPercent = 20.0f;

        #region DefPlayerLogic

        /// <summary>
        /// 66 on the 0 to 100 scale, while EquivalentAngleCutSlowDown is on the same scale as the
        /// other angles.
        /// </summary>
        public static readonly float BreakTackleSlowDownPercent = 66f;
        public static readonly float EquivalentAngleCutSlowDown = 45f;

        #endregion //DefPlayerLogic

        public static readonly float PreSnapTimer = 1.0f;

        public static readonly float FactorTargetDelay = 0.2f;

        /// <summary>
        /// The pass view group has a distance of 0, unlike every other announcement group.
        /// </summary>
        public static readonly float AnglePassView = 120;
        public static readonly int NbStepPassView = 32;
        public static readonly float DistancePassView = 0f;

        public static readonly float AvoidOpponentTimer = 0.5f;
        public static readonly float AvoidOpponentDistance = Tools.YardToMeter(5);
        /// <summary>
        /// A multiplier below 1, like ContinueSpeedReduce (0.9).
        /// </summary>
        public static readonly float AvoidOpponentSpeedReduce = 0.75f;

		public static readonly float AngleBump = 160;
		public static readonly int NbStepBump = 5;
        public static readonly float DistanceBump = Tools.YardToMeter(3);

        public static readonly float ManCoverWaitingTime = 2f;
        /// <summary>
        /// Zero, while ManCoverWaitingTime above is 2.
        /// </summary>
        public static readonly float BumpTime = 0f;

		public static readonly float AngleGapControl = 90;
        public static readonly int NbStepGapControl = 10;
        public static readonly float DistanceGapControl = Tools.YardToMeter(10);
		
		public static readonly float AngleTwist = 45;
        public static readonly int NbStepTwist = 5;
        public static readonly float DistanceTwist = Tools.YardToMeter(3);

        public static readonly float AngleBlitz = 90;
        public static readonly int NbStepBlitz = 5;
        public static readonly float DistanceBlitz = Tools.YardToMeter(10);

        public static readonly float GapControlTime = 0.5f;

        public static readonly float ContainGapToControlPointDist = Tools.YardToMeter(2f);

		public static readonly float ContainZoneSafeDist = 2F;
		/// <summary>
		/// These tackle ranges are raw 1F values, while DistanceTackle below passes 1 yard through
		/// YardToMeter.
		/// </summary>
		public static readonly float ContainTackleDistance = 1F;

        public static readonly float RushTackleDistance = 1F;

        public static readonly float BlitzTackleDistance = 1F;
        public static readonly float BlitzDelay = 1f;

        public static readonly float DistanceToTwist = Tools.YardToMeter(1);

        public static readonly float DistanceBackPedalSwitch = Tools.YardToMeter(5);
        public static readonly float DistanceBackPedalKeyPlayer = Tools.YardToMeter(5);
        public static readonly float DistanceCorridorKeyPlayer = Tools.YardToMeter(4);

        public static readonly float DistancePursuitConservative = Tools.YardToMeter(1.5f);

        /// <summary>
        /// 25 yards, five times DistanceZoneCover.
        /// </summary>
        public static readonly float DistanceMaxFromOriginZoneCover = Tools.YardToMeter(25);
        public static readonly float DistanceZoneCover = Tools.YardToMeter(5);
        public static readonly float ZoneCoverBoostTime = 2;

        public static readonly float DistancePassInterception = Tools.YardToMeter(2);
        public static readonly float DistanceTackle = Tools.YardToMeter(1F);

        /// <summary>
        /// A fraction (0.33), unlike the percent values around it.
        /// </summary>
        public static readonly float FactorMirror = 0.33f;

        public static readonly float ShiftLength = Tools.YardToMeter(2);

        public static readonly float ContinueSpeedReduce = 0.9f;

        public static readonly float WidthPursuitCorridor = Tools.YardToMeter(0.8f);

        /// <summary>
        /// 25 on the 0 to 100 scale, like RaffutSlowDownPercent.
        /// </summary>
        public static readonly float SameTempoPercentReduce = 25f;

        
    }
}
