/*
 * Names the simulation's formulas, each with a fixed integer. The members sit under comment
 * headings by action, and their values run without gaps from 0 to 93 in declaration order. Every
 * value is written out and the enum is marked Serializable, so a stored or sent value maps back to
 * the same member only while these numbers stay unchanged. A new formula should therefore take the
 * next free number rather than renumber a group.
 */
using System;

namespace SimulationServer.Enums
{
    /// <summary>
    /// Formula that may be randomized in Formulas.modify() and Formulas.evaluate()
    /// </summary>
    [Serializable]
    public enum Formulas
    {
        /// <summary>
        /// Zero is the value of any Formulas field or array slot that was never assigned, so such a
        /// slot reads as Undefined rather than as a real formula.
        /// </summary>
        Undefined = 0,
        Eval = 1,

        // Steps
        ModificatorCharac = 2,

        // Blocks
        SpeedReductionValue = 3,
        /// <summary>
        /// Most groups pair a Charac member with Value or Chance members, e.g. BlockCharac (4) with
        /// AttackBlockValue (5) and DefenseBlockValue (6).
        /// </summary>
        BlockCharac = 4,
        AttackBlockValue = 5,
        DefenseBlockValue = 6,

        // RunBlocks
        BlockSpeedValue = 7,
        RunBlockCharac = 8,
        AttackRunBlockValue = 9,
        DefenseRunBlockValue = 10,

        // Tackle Dodge
        RunBlockSpeedValue = 11,
        AttackTackleDodgeCharac = 12,
        AttackTackleDodgeValue = 13,
        DefenseTackleDodgeCharac = 14,
        DefenseTackleDodgeValue = 15,

        // Tackle Raffut
        AttackTackleRaffutCharac = 16,
        AttackTackleRaffutValue = 17,
        DefenseTackleRaffutCharac = 18,
        DefenseTackleRaffutValue = 19,

        // Tackle Break
        AttackTackleBreakCharac = 20,
        AttackTackleBreakValue = 21,
        DefenseTackleBreakCharac = 22,
        DefenseTackleBreakValue = 23,

        //Tackles
        TackleDistanceValue = 24,
        CutCharac = 25,
        CutValue = 26,
        AnnouncementValue = 27,

        // Snap
        SnapCharac = 28,
        SnapValue = 29,

        // LongSnap
        LongSnapCharac = 30,
        LongSnapValue = 31,

        // HandOff
        HandOffCharac = 32,
        HandOffValue = 33,

        // Pitch
        PitchCharac = 34,
        PitchValue = 35,

        // TackleFumble
        TackleFumbleCharac = 36,
        TackleFumbleAttackValue = 37,
        TackleFumbleDefenseValue = 38,

        // Pass
        PassTargetAnalyseCharac = 39,
        PassTargetAnalyseValue = 40,
        PassPrecisionCharac = 41,
        PassPrecisionChance = 42,
        PassReceptionCharac = 43,
        PassReceptionChance = 44,
        PassFailedReceptionChance = 45,
        PassInterceptionCharac = 46,
        PassInterceptionChance = 47,
        PassFailedInterceptionChance = 48,
        PassBallSpeedCharac = 49,
        PassBallSpeedValue = 50,

        // Roation de la boule
        LookAtRotationCharac = 51,
        LookAtRotationValue = 52,

        // EVALS
        DelayEvalValue = 53,

        // REACTIVITIES
        ReactivityCharac = 54,
        ReactivityValue = 55,
        ManCoverTackleBoostValue = 56,
        ZoneCoverTackleBoostValue = 57,

        // OutsmartPlayers
        FakeDefCharac = 58,
        FakeOffCharac = 59,
        FakeTimeValue = 60,

        // CoverCut
        CoverCutCharac = 61,
        CoverCutTimeValue = 62,

        // Fault
        FaultInvCharac = 63,
        FaultInvValue = 64,
        FaultChance = 65,
        ReactivityOnSnapValue = 66,

        // Kicks
        PuntDistanceCharac = 67,
        PuntDistanceValue = 68,
        PuntPrecisionCharac = 69,
        PuntPrecisionValue = 70,
        KickOffDistanceCharac = 71,
        KickOffDistanceValue = 72,
        KickOffPrecisionCharac = 73,
        KickOffPrecisionValue = 74,
        FieldGoalDistanceCharac = 75,
        FieldGoalDistanceMaxValue = 76,
        FieldGoalPrecisionCharac = 77,
        FieldGoalPrecisionChance = 78,

        // PASS
        PassPrecisionValue = 79,

        // Regain Ball carrier
        CatchFumbleCharac = 80,


        // Block and Move
        CollisionKeepSpeedValue = 81,
        PassMovementValue = 82,

        // Block & run and keep corridor
        PassRunCorridorWidthValue = 83,

        // Reactivity on a fake
        ReactivityOnFakeCharac = 84,
        ReactivityOnFakeValue = 85,

        // Foul
        FoulCharac = 86,
        FoulChance = 87,

        /// <summary>
        /// The headings are only comments: these members and the next two have none, and the pass
        /// formulas are split between 39–50 and PassPrecisionValue at 79.
        /// </summary>
        MomentumLeftValue = 88,
        ShapeLeftValue = 89,

        ReactivityOnPassValue = 90,
        InjuryChance = 91,

        // SCORE
        ScoreMalus = 92,
        /// <summary>
        /// OpponentCheckValue (93) is the highest value, so the next formula would take 94.
        /// </summary>
        OpponentCheckValue = 93,
    }
}
