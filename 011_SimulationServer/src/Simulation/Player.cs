/*
 * Models one player for the match simulation: ratings, condition, motivation and injury state,
 * loaded from a joined database row in the constructor. A match runs as constructor, then
 * InitMatch, which applies match modifiers, injury penalties and skill bonuses to the ratings,
 * then InitGame, which attaches body data, a job and game knowledge; ReleaseGame clears that
 * per-game state. During play, Injure may roll an injury onto the in-memory state, and
 * ReleaseMatch writes it back: it updates or inserts the injury row, posts news for a new injury,
 * lowers stored resistance and updates the player row. Clamped setters keep shape, momentum and
 * motivation in fixed ranges, and motivation bonus and malus turn accumulated points into whole
 * motivation steps scaled by Moral.
 */
#region Using Directives

using SimulationServer.PlaybookDefinition;
using System;
using System.Collections.Generic;
using SimulationServer.Randomize;
using SimulationServer.Structs;
using Server.Sql;
using Server.Sql.Join;
using Server.Sql.Object;
using Server.Sql.Filter;
using Server.Sql.Table;
using System.Linq;

#endregion

#pragma warning disable 1591

namespace SimulationServer.Simulation
{
    /// <summary>
    /// Ratings use private setters, so outside code can only read them. Inside this class they
    /// change in the constructor, InitMatch, InitGame, ReleaseGame and Injure.
    /// </summary>
    public class Player
    {
        /// <summary>
        /// Members have no explicit values except one alias, so each takes the next integer after
        /// the one before it, starting at 0. Blank lines only group related names; they add no gap
        /// in the numbering. Inserting a member renumbers every member after it.
        /// </summary>
        public enum EventID
        {
            Kick,
            CanKick,
            Hold,

            NextToH,
            RushKicker,
            FieldGoal,

            Punt,
            NextToP,
            RushReceiver,

            BlockAndEtc,

            BlockAndRush,
            BlockAndKeepCorridor,
            BlockAndCover,
            BlockAndCoverSafe,
            RushAndBlock,
            LectureAndBlock,
            BackAndBlock,

            Return,

            RushReturner,
            Cover,
            CoverSafe,
            KeepCorridor,

            OnsideKick,
            ShortKick,
            LongKick,
            Wedge,
            PitchTo,
            PuntDone,
            Placement,
            MoveTo,
            Catching,
            Stop,
            LookAt,
            SnapDone,
            /// <summary>
            /// KickDone is an alias with the same underlying value as SnapDone. A switch cannot
            /// list both as case labels, because that would be a duplicate case value.
            /// </summary>
            KickDone = SnapDone,
            /// <summary>
            /// Numbering continues from the alias, so FieldGoalDone is SnapDone plus one.
            /// </summary>
            FieldGoalDone,
            Pending,
            ExecuteActions,
            BallHolderRunToEndZone,

            BallReceived,
            Motion,
            Shift,

            Announcing,
            AnnouncingKeyPlayer,
            AnnouncingPlayer,
            ReAnnouncing,
            ParsePlaybook,
            Fumble,
            TouchDown,
            RollOut,
            OptionPlay,

            PassingRoute,
            Pass,
            PassTimed,
            PassPriority,

            FakePass,
            Pitch,
            HandOff,
            FakeTransmission,
            ContinueOnFake,
            PursuitOnFake,
            GoBackItsFake,

            Snap,
            SnapBall,
            AnnounceSnap,

            Counter,
            FakeRoute,
            Run,
            CounterAndRun,
            Block,
            BlockEndPlaybook,

            RunBlockNear,
            RunBlockLead,
            RunBlockPull,
            RunBlockPush,

            NextToQB,
            PassProtect,
            PassProtectIgnore,

            CanBlock,
            CanAssist,

            Screen,
            Wait,
            BackPedal,
            QBRun,

            Intercept,
            ReceiveKick,
            ReceivePunt,
            ReceivePass,
            ReceiveSnap,
            ReceivePitch,
            ReceiveHandOff,
            ReveivingDone,
            PickUpBall,
            GoToEndZone,

            Contain,
            Twist,

            Rush,
            RushStraightUp,
            GapControl,
            ManCover,
            Lecture,
            KeyPlayer,

            PursuitType,
            ZoneCover,

            Blitz,
            BlitzDelay,
            BlitzRush,
            FakeBlitz,
            PassDone,
            Fall,
            Tackle,

            YourFuckingAssIsTackled,
            ResistTackle,
            SlowDown,

            Pursuit,
            PursuitEndPlaybook,

            Floor,
            BlockEffect,
            BlockEffectFade,

            /// <summary>
            /// Undefined is last, so its number equals the count of distinct values before it and
            /// shifts whenever a member is added above it.
            /// </summary>
            Undefined
        }


        /// <summary>
        /// Movement styles numbered from 0 in declaration order, with Default as 0 and therefore
        /// the value of an uninitialised MoveType.
        /// </summary>
        public enum MoveType
        {
            Default,
            EightyPercent,
            Route,
            RouteCatching,
            BackPedal,
            PassProtect,
            Fake,
            Continue,
            AvoidOpponent,
            BlitzOrRush,
        }


        #region Public Field

        public const int LocalIndex = 0;

        #endregion

        #region Public Properties

        /// <summary>
        /// Matched against IdPlayer in InitMatch's modifier lookups and written as IdPlayer on
        /// injury rows in ReleaseMatch.
        /// </summary>
        public ulong Id { get; set; }
        public Player_Type TypePlayer { get; private set; }

        /// <summary>
        /// Assigned in InitGame. It is not set by the constructor.
        /// </summary>
        public PlayerJob Job { get; set; }

        #endregion
        #region Public fields

        /// <summary>
        /// Created in InitGame with this player as owner and set to null in ReleaseGame, so it only
        /// exists between those two calls.
        /// </summary>
        public PlayerBodyFSMData BodyData { get; set; }
        public PlayerLogicFSMData LogicData { get; set; }

        /// <summary>
        /// Starts empty in the constructor and is never reassigned afterwards, so callers mutate
        /// this one list instance.
        /// </summary>
        public List<PlayerAction> Actions { get; private set; }

        #endregion

        #region Public Properties

        public int TeamIndex { get; private set; }
        /// <summary>
        /// Always the other index of a two-team pair, derived from TeamIndex in the constructor.
        /// </summary>
        public int OpponentIndex { get; private set; }
        public bool IsPro { get; private set; }
        /// <summary>
        /// Team index 0 counts as the home side.
        /// </summary>
        public bool PlayingAtHome { get { return TeamIndex == 0; } }
        public float Height { get; private set; }
        public float Weight { get; private set; }
        public float Strenght { get; private set; }
        public float Speed { get; private set; }
        public float Acceleration { get; private set; }
        public float Agility { get; private set; }
        public float Jumping { get; private set; }
        public float Stamina { get; private set; }
        public float Resistance { get; private set; }
        public float Coordination { get; private set; }
        public float Intelligence { get; private set; }
        public float Discipline { get; private set; }
        public float Moral { get; private set; }
        /// <summary>
        /// Baseline for Moral. InitMatch raises it by 10 for a MORAL modifier, InitGame adds the
        /// leader bonus on top of it, and ReleaseGame restores Moral to it.
        /// </summary>
        public float MoralBase { get; private set; }
        public float Playmaker { get; private set; }
        public float Work_Ethic { get; private set; }
        public float Life_Style { get; private set; }
        public float Arm { get; private set; }
        public float Hand { get; private set; }
        public float Foot { get; private set; }
        public float Kick { get; private set; }
        public byte Loyalty { get; private set; }
        public byte Affinity { get; private set; }
        /// <summary>
        /// Only meaningful between InitGame, which computes it, and ReleaseGame, which resets it to
        /// 0.
        /// </summary>
        public float GameKnowledge { get; private set; }



        /// <summary>
        /// Backing fields for the clamped properties below. Their ranges are enforced only when
        /// writes go through the properties; the constructor writes the motivation fields directly.
        /// </summary>
        private float _shape;
        private float _momentum;
        private int _motivation;
        private int _motivationMin;
        private int _motivationMax;
        private int _motivationBonus;
        private int _motivationMalus;

        /// <summary>
        /// Normal range is 0 to 10. A negative shape can only be entered through ShapeNeg, and once
        /// negative it can only move upward through this setter.
        /// </summary>
        public float Shape
        {
            get { return _shape; }
            set 
            {
                // While the current shape is zero or positive, any new value is clamped to 0..10.
                // For example, 12 becomes 10 and -3 becomes 0.
                if (_shape >= 0)
                {
                    _shape = (value > 10) ? 10 : ((value < 0) ? 0 : value);
                }
                else if (value > _shape)
                {
                    // With a negative current shape, only larger values are accepted, passed to
                    // ShapeNeg for its wider clamp. For example, from -3, setting 5 gives 5 and
                    // setting -5 is ignored.
                    ShapeNeg = value;
                }
            }
        }
        /// <summary>
        /// Shares the backing field with Shape but clamps to -10..10, so it is the only way to make
        /// shape negative.
        /// </summary>
        public float ShapeNeg
        {
            get { return _shape; }
            set
            {
                _shape = (value > 10) ? 10 : ((value < -10) ? -10 : value);
            }
        }
        public float Momentum
        {
            get { return _momentum; }
            // Momentum is clamped to 0..5; for example, 7 is stored as 5.
            set { _momentum = (value > 5) ? 5 : ((value < 0) ? 0 : value); }
        }
        /// <summary>
        /// Only changed from inside the class, through MotivationBonus and MotivationMalus. Each
        /// write is clamped to 0..10 before the range trackers are updated.
        /// </summary>
        public int Motivation
        {
            get { return _motivation; }
            private set
            {
                _motivation = (value > 10) ? 10 : ((value < 0) ? 0 : value);
                // Passing the new value to MotivationMin and MotivationMax widens the recorded
                // range. Those setters only accept a lower minimum or a higher maximum, so the
                // pair keeps the extremes reached so far.
                MotivationMin = _motivation;
                MotivationMax = _motivation;
            }
        }
        /// <summary>
        /// Records the lowest motivation seen. A value equal to or above the current minimum is
        /// ignored, so it can never rise after construction.
        /// </summary>
        public int MotivationMin
        {
            get { return _motivationMin; }
            set { if (value < _motivationMin) _motivationMin = value; }
        }
        /// <summary>
        /// Records the highest motivation seen. A value equal to or below the current maximum is
        /// ignored.
        /// </summary>
        public int MotivationMax
        {
            get { return _motivationMax; }
            set { if (value > _motivationMax) _motivationMax = value; }
        }
        public int MotivationBonus
        {
            get { return _motivationBonus; }
            // Points above 100 - Moral become whole motivation steps, and the remainder is kept.
            // For example, with Moral 80 the threshold is 20, and setting 45 adds 45/20 = 2 to
            // Motivation and stores 45 % 20 = 5. With Moral 100 the threshold is 0, and the value
            // is stored unchanged to avoid dividing by zero.
            set { int threshold = (int)(100 - Moral); if (threshold == 0) { _motivationBonus = value; return; } if (value > 100 - Moral) Motivation += value / threshold; _motivationBonus = value % threshold; }
        }
        public int MotivationMalus
        {
            get { return _motivationMalus; }
            // The trigger compares against 100 - Moral, but the divisor is Moral itself. For
            // example, with Moral 80, setting 45 passes the 20 check, subtracts 45/80 = 0 steps
            // and stores 45 % 80 = 45. With Moral 0 the value is stored unchanged to avoid
            // dividing by zero.
            set { int divisor = (int)Moral; if (divisor == 0) { _motivationMalus = value; return; } if (value > 100 - Moral) Motivation -= value / divisor; _motivationMalus = value % divisor; }
        }
        /// <summary>
        /// Set to 3 by Injure when the player resists a rolled injury.
        /// </summary>
        public int NbGameOut { get; set; }

        public TypeInjury TypeInjury { get; set; }
        public bool IsSerious { get; set; }
        public bool IsTimeOff { get; set; }
        public bool HasPlayedToday { get; set; }
        public bool IsInjured { get; set; }
        public bool IsSuspended { get; set; }
        public bool RefuseToPlay { get; set; }

        /// <summary>
        /// Only injury, time off and suspension count here. RefuseToPlay and HasPlayedToday do not
        /// affect availability.
        /// </summary>
        public bool IsAvailable { get { return !IsInjured && !IsTimeOff && !IsSuspended; } }

        // Events
        public int NbTackleSuccess { get; set; }
        public int NbTackleFailed { get; set; }
        public int NbFumble { get; set; }
        public bool WasAnalysed { get; private set; }
        public bool WasFit { get; private set; }
        public bool IsLeader { get; private set; }
        public int NumberGameOnField { get; set; }
        public int NumberGameRest { get; set; }

        #endregion

        /// <summary>
        /// Adds match-long adjustments to the ratings loaded by the constructor, and should run
        /// before InitGame, which builds Moral from MoralBase. Nothing here resets the stats, so
        /// calling it twice applies every bonus and penalty twice. Skill arguments may be null to
        /// skip them.
        /// </summary>
        public void InitMatch(List<SqlInfoPlayerMatchModifier> listInfo, SqlDictionaryInjuryClass sqlDictionaryInjury, SqlSkill skill1, SqlSkill skill2)
        {
            // Each flag is true if any modifier in the list carries this player's Id and the
            // matching type; duplicates for the same player and type still count once.
            IsLeader = (listInfo.FirstOrDefault(info => info.IdPlayer == Id && info.TypeMatchModifier == TypeMatchModifier.LEADER) != null);
            WasFit = (listInfo.FirstOrDefault(info => info.IdPlayer == Id && info.TypeMatchModifier == TypeMatchModifier.PLAYBOOK_BONUS) != null);
            WasAnalysed = (listInfo.FirstOrDefault(info => info.IdPlayer == Id && info.TypeMatchModifier == TypeMatchModifier.PLAYBOOK_MALUS) != null);
            // The CHARACTERISTICS modifier adds 2 to fourteen ratings. Height, Weight, Moral,
            // MoralBase, Playmaker, Work_Ethic and Life_Style are left out.
            if (listInfo.FirstOrDefault(info => info.IdPlayer == Id && info.TypeMatchModifier == TypeMatchModifier.CHARACTERISTICS) != null)
            {
                Strenght += 2;
                Speed += 2;
                Acceleration += 2;
                Agility += 2;
                Jumping += 2;
                Stamina += 2;
                Resistance += 2;
                Coordination += 2;
                Intelligence += 2;
                Discipline += 2;
                Arm += 2;
                Hand += 2;
                Foot += 2;
                Kick += 2;
            }
            // Separate modifiers stack, so a player with both CHARACTERISTICS and STAMINA gains 7
            // Stamina in total.
            if (listInfo.FirstOrDefault(info => info.IdPlayer == Id && info.TypeMatchModifier == TypeMatchModifier.STAMINA) != null)
            {
                Stamina += 5;
            }
            // Raises the baseline rather than Moral, so the boost reaches the game through
            // InitGame's Moral = MoralBase + leaderBonus.
            if (listInfo.FirstOrDefault(info => info.IdPlayer == Id && info.TypeMatchModifier == TypeMatchModifier.MORAL) != null)
            {
                MoralBase += 10;
            }
            // An injury carried over from the database lowers ratings for this match. The
            // dictionary entry is looked up by the injury type's byte value.
            if (TypeInjury != TypeInjury.Undefined)
            {
                float malus;
                SqlInjuryClass currentInjuryClass = sqlDictionaryInjury.Data[(byte)TypeInjury];
                // Serious injuries use the level-2 penalty and others use level 1. For example,
                // with MalusLevel2 of 3, a serious leg injury takes 3 from Speed, Acceleration,
                // Foot and Kick.
                if (IsSerious)
                {
                    malus = (float)currentInjuryClass.MalusLevel2;
                }
                else
                {
                    malus = (float)currentInjuryClass.MalusLevel1;
                }

                // Classes 1 and 3 hit the same four arm-side ratings, and classes 2 and 4 hit the
                // same four leg-side ratings. Any other class value changes nothing.
                switch (currentInjuryClass.Class)
                {
                    case 1: // Arm
                        Strenght -= malus;
                        Agility -= malus;
                        Arm      -= malus;
                        Hand     -= malus;
                        break;
                    case 2: // Leg
                        Speed        -= malus;
                        Acceleration -= malus;
                        Foot         -= malus;
                        Kick         -= malus;
                        break;
                    case 3: // Global 1
                        Arm  -= malus;
                        Hand -= malus;
                        Strenght -= malus;
                        Agility -= malus;
                        break;
                    case 4: // Global 2
                        Foot  -= malus;
                        Kick  -= malus;
                        Speed -= malus;
                        Acceleration -= malus;
                        break;
                }
            }
            // A skill raises up to two ratings. Each bonus goes through an (int) cast, so any
            // fractional part is dropped before it is added, and a characteristic with no case
            // below is ignored.
            if (skill1 != null)
            {
                switch (skill1.IdCaracOne)
                {
                    case TypeCarac.Acceleration:
                        Acceleration += (int)skill1.BonusCaracOne;
                        break;
                    case TypeCarac.Agility:
                        Agility         += (int)skill1.BonusCaracOne;
                        break;
                    case TypeCarac.Arm:
                        Arm             += (int)skill1.BonusCaracOne;
                        break;
                    case TypeCarac.Coordination:
                        Coordination    += (int)skill1.BonusCaracOne;
                        break;
                    case TypeCarac.Discipline:
                        Discipline      += (int)skill1.BonusCaracOne;
                        break;
                    case TypeCarac.Foot:
                        Foot            += (int)skill1.BonusCaracOne;
                        break;
                    case TypeCarac.Hand:
                        Hand            += (int)skill1.BonusCaracOne;
                        break;
                    case TypeCarac.Height:
                        Height          += (int)skill1.BonusCaracOne;
                        break;
                    case TypeCarac.Intelligence:
                        Intelligence    += (int)skill1.BonusCaracOne;
                        break;
                    case TypeCarac.Jumping:
                        Jumping         += (int)skill1.BonusCaracOne;
                        break;
                    case TypeCarac.Kick:
                        Kick            += (int)skill1.BonusCaracOne;
                        break;
                    case TypeCarac.Life_Style:
                        Life_Style      += (int)skill1.BonusCaracOne;
                        break;
                    // Moral changed here is overwritten when InitGame recomputes Moral from
                    // MoralBase; only MoralBase changes survive into a game.
                    case TypeCarac.Moral:
                        Moral           += (int)skill1.BonusCaracOne;
                        break;
                    case TypeCarac.Playmaker:
                        Playmaker       += (int)skill1.BonusCaracOne;
                        break;
                    case TypeCarac.Resistance:
                        Resistance      += (int)skill1.BonusCaracOne;
                        break;
                    case TypeCarac.Speed:
                        Speed           += (int)skill1.BonusCaracOne;
                        break;
                    case TypeCarac.Stamina:
                        Stamina         += (int)skill1.BonusCaracOne;
                        break;
                    case TypeCarac.Strenght:
                        Strenght        += (int)skill1.BonusCaracOne;
                        break;
                    case TypeCarac.Weight:
                        Weight          += (int)skill1.BonusCaracOne;
                        break;
                    case TypeCarac.Work_Ethic:
                        Work_Ethic      += (int)skill1.BonusCaracOne;
                        break;
                }
                // The second characteristic is optional; zero or null means the skill has only
                // one.
                if (skill1.IdCaracTwo != 0 && skill1.IdCaracTwo != null)
                {
                    switch (skill1.IdCaracTwo)
                    {
                        case TypeCarac.Acceleration:
                            Acceleration    += (int)skill1.BonusCaracTwo;
                            break;
                        case TypeCarac.Agility:
                            Agility         += (int)skill1.BonusCaracTwo;
                            break;
                        case TypeCarac.Arm:
                            Arm             += (int)skill1.BonusCaracTwo;
                            break;
                        case TypeCarac.Coordination:
                            Coordination    += (int)skill1.BonusCaracTwo;
                            break;
                        case TypeCarac.Discipline:
                            Discipline      += (int)skill1.BonusCaracTwo;
                            break;
                        case TypeCarac.Foot:
                            Foot            += (int)skill1.BonusCaracTwo;
                            break;
                        case TypeCarac.Hand:
                            Hand            += (int)skill1.BonusCaracTwo;
                            break;
                        case TypeCarac.Height:
                            Height          += (int)skill1.BonusCaracTwo;
                            break;
                        case TypeCarac.Intelligence:
                            Intelligence    += (int)skill1.BonusCaracTwo;
                            break;
                        case TypeCarac.Jumping:
                            Jumping         += (int)skill1.BonusCaracTwo;
                            break;
                        case TypeCarac.Kick:
                            Kick            += (int)skill1.BonusCaracTwo;
                            break;
                        case TypeCarac.Life_Style:
                            Life_Style      += (int)skill1.BonusCaracTwo;
                            break;
                        case TypeCarac.Moral:
                            Moral           += (int)skill1.BonusCaracTwo;
                            break;
                        case TypeCarac.Playmaker:
                            Playmaker       += (int)skill1.BonusCaracTwo;
                            break;
                        case TypeCarac.Resistance:
                            Resistance      += (int)skill1.BonusCaracTwo;
                            break;
                        case TypeCarac.Speed:
                            Speed           += (int)skill1.BonusCaracTwo;
                            break;
                        case TypeCarac.Stamina:
                            Stamina         += (int)skill1.BonusCaracTwo;
                            break;
                        case TypeCarac.Strenght:
                            Strenght        += (int)skill1.BonusCaracTwo;
                            break;
                        case TypeCarac.Weight:
                            Weight          += (int)skill1.BonusCaracTwo;
                            break;
                        case TypeCarac.Work_Ethic:
                            Work_Ethic      += (int)skill1.BonusCaracTwo;
                            break;
                    }
                }
            }
            // Same handling as the first skill. When both skills target the same rating, their
            // bonuses add up.
            if (skill2 != null)
            {
                switch (skill2.IdCaracOne)
                {
                    case TypeCarac.Acceleration:
                        Acceleration    += (int)skill2.BonusCaracOne;
                        break;
                    case TypeCarac.Agility:
                        Agility         += (int)skill2.BonusCaracOne;
                        break;
                    case TypeCarac.Arm:
                        Arm             += (int)skill2.BonusCaracOne;
                        break;
                    case TypeCarac.Coordination:
                        Coordination    += (int)skill2.BonusCaracOne;
                        break;
                    case TypeCarac.Discipline:
                        Discipline      += (int)skill2.BonusCaracOne;
                        break;
                    case TypeCarac.Foot:
                        Foot            += (int)skill2.BonusCaracOne;
                        break;
                    case TypeCarac.Hand:
                        Hand            += (int)skill2.BonusCaracOne;
                        break;
                    case TypeCarac.Height:
                        Height          += (int)skill2.BonusCaracOne;
                        break;
                    case TypeCarac.Intelligence:
                        Intelligence    += (int)skill2.BonusCaracOne;
                        break;
                    case TypeCarac.Jumping:
                        Jumping         += (int)skill2.BonusCaracOne;
                        break;
                    case TypeCarac.Kick:
                        Kick            += (int)skill2.BonusCaracOne;
                        break;
                    case TypeCarac.Life_Style:
                        Life_Style      += (int)skill2.BonusCaracOne;
                        break;
                    case TypeCarac.Moral:
                        Moral           += (int)skill2.BonusCaracOne;
                        break;
                    case TypeCarac.Playmaker:
                        Playmaker       += (int)skill2.BonusCaracOne;
                        break;
                    case TypeCarac.Resistance:
                        Resistance      += (int)skill2.BonusCaracOne;
                        break;
                    case TypeCarac.Speed:
                        Speed           += (int)skill2.BonusCaracOne;
                        break;
                    case TypeCarac.Stamina:
                        Stamina         += (int)skill2.BonusCaracOne;
                        break;
                    case TypeCarac.Strenght:
                        Strenght        += (int)skill2.BonusCaracOne;
                        break;
                    case TypeCarac.Weight:
                        Weight          += (int)skill2.BonusCaracOne;
                        break;
                    case TypeCarac.Work_Ethic:
                        Work_Ethic      += (int)skill2.BonusCaracOne;
                        break;
                }
                // As for the first skill, zero or null means there is no second characteristic.
                if (skill2.IdCaracTwo != 0 && skill2.IdCaracTwo != null)
                {
                    switch (skill2.IdCaracTwo)
                    {
                        case TypeCarac.Acceleration:
                            Acceleration    += (int)skill2.BonusCaracTwo;
                            break;
                        case TypeCarac.Agility:
                            Agility         += (int)skill2.BonusCaracTwo;
                            break;
                        case TypeCarac.Arm:
                            Arm             += (int)skill2.BonusCaracTwo;
                            break;
                        case TypeCarac.Coordination:
                            Coordination    += (int)skill2.BonusCaracTwo;
                            break;
                        case TypeCarac.Discipline:
                            Discipline      += (int)skill2.BonusCaracTwo;
                            break;
                        case TypeCarac.Foot:
                            Foot            += (int)skill2.BonusCaracTwo;
                            break;
                        case TypeCarac.Hand:
                            Hand            += (int)skill2.BonusCaracTwo;
                            break;
                        case TypeCarac.Height:
                            Height          += (int)skill2.BonusCaracTwo;
                            break;
                        case TypeCarac.Intelligence:
                            Intelligence    += (int)skill2.BonusCaracTwo;
                            break;
                        case TypeCarac.Jumping:
                            Jumping         += (int)skill2.BonusCaracTwo;
                            break;
                        case TypeCarac.Kick:
                            Kick            += (int)skill2.BonusCaracTwo;
                            break;
                        case TypeCarac.Life_Style:
                            Life_Style      += (int)skill2.BonusCaracTwo;
                            break;
                        case TypeCarac.Moral:
                            Moral           += (int)skill2.BonusCaracTwo;
                            break;
                        case TypeCarac.Playmaker:
                            Playmaker       += (int)skill2.BonusCaracTwo;
                            break;
                        case TypeCarac.Resistance:
                            Resistance      += (int)skill2.BonusCaracTwo;
                            break;
                        case TypeCarac.Speed:
                            Speed           += (int)skill2.BonusCaracTwo;
                            break;
                        case TypeCarac.Stamina:
                            Stamina         += (int)skill2.BonusCaracTwo;
                            break;
                        case TypeCarac.Strenght:
                            Strenght        += (int)skill2.BonusCaracTwo;
                            break;
                        case TypeCarac.Weight:
                            Weight          += (int)skill2.BonusCaracTwo;
                            break;
                        case TypeCarac.Work_Ethic:
                            Work_Ethic      += (int)skill2.BonusCaracTwo;
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Persists the match outcome for this player. When IsInjured is set, it updates the
        /// existing injury row or inserts a new one along with an injury news item, and lowers the
        /// row's Resistance. It always finishes by updating the player row, except when a stray
        /// injury row blocks the insert.
        /// </summary>
        public void ReleaseMatch(SqlPlayerJoin sqlPlayer, SqlDictionaryInjuryClass sqlDictionaryInjury, TypeDay day, Rand rand, SqlHandler sqlHandler)
        {
            if (IsInjured == true)
            {
                // The joined injury row is present when the player started the match already
                // injured.
                SqlPlayerInjury sqlPlayerInjury = sqlPlayer.GetJoin<SqlPlayerInjury>();
                SqlPlayerMore sqlPlayerMore = sqlPlayer.GetJoin<SqlPlayerMore>();
                if (sqlPlayerInjury != null)
                {
                    // The existing injury row is updated with the level-2 duration, the current
                    // seriousness and day, and TimeOff cleared.
                    sqlPlayerInjury.Duration = (float?)sqlDictionaryInjury.Data[(byte)TypeInjury].DurationLevel2;
                    sqlPlayerInjury.IsSerious = IsSerious;
                    sqlPlayerInjury.TimeOff = false;
                    sqlPlayerInjury.Day = Convert.ToUInt32(day);
                    SqlQuery.Update<SqlTablePlayerInjury>(sqlPlayerInjury, sqlHandler);
                }
                else
                {
                    // A fresh lookup guards against an injury row that exists in the table but was
                    // not loaded with the join. In that case the method returns before the final
                    // player update, so nothing is written.
                    if (SqlQuery.SelectUnique<SqlPlayerInjury, SqlTablePlayerInjury>(new SqlFilterPlayerInjury() { IdPlayer = Id }, sqlHandler) != null)
                    {
                        Console.WriteLine("Error player can't have more than one injury!!!");
                        return;
                    }
                    sqlPlayerInjury = new SqlPlayerInjury();
                    sqlPlayerInjury.IdPlayer = Id;
                    sqlPlayerInjury.TypeInjury = TypeInjury;
                    // A new injury takes the level-2 duration when serious and the level-1
                    // duration otherwise.
                    sqlPlayerInjury.Duration = (IsSerious == true) ? sqlDictionaryInjury.Data[(byte)TypeInjury].DurationLevel2 : sqlDictionaryInjury.Data[(byte)TypeInjury].DurationLevel1;
                    sqlPlayerInjury.IsSerious = IsSerious;
                    sqlPlayerInjury.TimeOff = false;
                    sqlPlayerInjury.Day = Convert.ToUInt32(day);
                    SqlQuery.Insert<SqlTablePlayerInjury>(sqlPlayerInjury, sqlHandler);
                    SqlNews news = new SqlNews();
                    news.IdWorld = (uint)sqlPlayer.IdWorld;
                    news.TypeLeague = sqlPlayer.TypeLeague;
                    news.IdPlayer = sqlPlayer.Id;
                    news.IdTeam = (sqlPlayer.IdTeam != null) ? (ulong?)sqlPlayer.IdTeam : null;
                    news.TypeNews = TypeNews.INJURY;
                    // The news is dated the day after the match. On D27 or later the week value
                    // falls back to Monday.
                    news.Week = (day < TypeDay.D27) ? (TypeDay?)(day + 1) : TypeDay.Monday;
                    // Data is a slash-separated record: a random index from RandClamped(1, 6), a
                    // NOT_ marker when the injury is not serious, a second random index, the
                    // player's name, the team, the injury type and the duration.
                    news.Data = rand.RandClamped(1, 6).ToString();
                    news.Data += "/" + ((sqlPlayerInjury.IsSerious == false) ? "NOT_" : "");
                    news.Data += "/" + rand.RandClamped(1, 3);
                    news.Data += "/" + sqlPlayer.Surname + ", " + sqlPlayer.Name;
                    news.Data += "/" + sqlPlayerMore.TeamCity + " " + sqlPlayerMore.TeamName;
                    news.Data += "/" + sqlPlayerInjury.TypeInjury;
                    news.Data += "/" + sqlPlayerInjury.Duration;
                    SqlQuery.Insert<SqlTableNews>(news, sqlHandler);
                }
                // Only the database row loses resistance here: 2 for a serious injury and 1
                // otherwise. Injure separately lowered the in-memory value during the match.
                sqlPlayer.Resistance -= sqlPlayerInjury.IsSerious == true ? 2 : 1;
            }
            // Runs whether or not the player was injured, so any changes made to the joined row
            // are saved.
            SqlQuery.Update<SqlTablePlayerJoin>(sqlPlayer, sqlHandler);
        }

        /// <summary>
        /// Prepares per-game state after InitMatch. It creates BodyData, assigns the job, builds
        /// Moral from MoralBase plus the leader bonus, and adjusts knowledge from the flags set by
        /// InitMatch. For example, knowledge 50 with a scrimmage done, WasFit and WasAnalysed gives
        /// 50 + 10 + 10 - 10 = 60.
        /// </summary>
        public void InitGame(PlayerJob job, float knowledge, bool scrimmageSessionDone, float leaderBonus)
        {
            BodyData = new PlayerBodyFSMData(this);
            Job = job;
            // Moral is recomputed from the baseline on every call, so repeated InitGame calls do
            // not stack the leader bonus.
            Moral = MoralBase + leaderBonus;

            GameKnowledge = knowledge;
            if (scrimmageSessionDone == true)
            {
                GameKnowledge += 10;
            }
            if (WasFit == true)
            {
                GameKnowledge += 10;
            }
            if (WasAnalysed == true)
            {
                GameKnowledge -= 10;
            }
        }

        /// <summary>
        /// Undoes InitGame. It drops both FSM data objects, zeroes knowledge and puts Moral back to
        /// MoralBase. Ratings changed by InitMatch are left as they are.
        /// </summary>
        public void ReleaseGame()
        {
            BodyData = null;
            LogicData = null;
            GameKnowledge = 0;
            Moral = MoralBase;
        }

        /// <summary>
        /// Two rolls decide the outcome. The first passes when it exceeds injuryChance * 10, so an
        /// injuryChance of 95 needs a roll above 950. The second then compares a roll from
        /// RandClamped(100) with Resistance: at or above it the player is injured, below it the
        /// player only sits out via NbGameOut.
        /// </summary>
        public void Injure(Rand rand, float injuryChance)
        {
            int randInjuryEvent = rand.RandClamped(1000 + 1);
            if (randInjuryEvent > injuryChance * 10)
            {
                if (rand.RandClamped(100) >= Resistance)
                {
                    // A player who already has an injury type gets a serious injury. Otherwise
                    // seriousness is a coin flip on a second roll, serious when it is 50 or more.
                    IsSerious = (TypeInjury != TypeInjury.Undefined) ? true : ((rand.RandClamped(100) < 50) ? false : true);
                    if (TypeInjury == TypeInjury.Undefined)
                    {
                        // A new type is only drawn when none is set; an existing injury keeps its
                        // type. The draw uses the enum's member count as the upper bound and casts
                        // the result through a byte.
                        TypeInjury = (TypeInjury)((byte)rand.RandClamped(1, Enum.GetValues(typeof(TypeInjury)).Length));
                    }
                    IsInjured = true;
                    // Lowers in-memory resistance by 1, which makes the second roll easier to fail
                    // on a later call in the same match.
                    Resistance -= 1;
                }
                else
                {
                    // The resisted outcome sets the games-out count to 3 without marking the
                    // player injured.
                    NbGameOut = 3;
                }
            }
        }

        /// <summary>
        /// Copies ratings and status from the joined database row, derives team sides, reads any
        /// joined injury and suspension rows, and sets default condition values.
        /// </summary>
        public Player(SqlPlayerJoin sqlPlayer, int teamIndex, TypeLeague typeLeague)
        {
            Actions = new List<PlayerAction>();
            TeamIndex = teamIndex;
            // Team indexes are treated as 0 or 1: index 0 gets opponent 1, and any other index
            // gets opponent 0.
            OpponentIndex = (teamIndex == 0) ? 1 : 0;
            Id = sqlPlayer.Id;
            TypePlayer = (Player_Type)sqlPlayer.IdPlayerType;
            Height = (float)sqlPlayer.Height;
            Weight = (float)sqlPlayer.Weight;
            Strenght = (float)sqlPlayer.Strenght;
            Speed = (float)sqlPlayer.Speed;
            Acceleration = (float)sqlPlayer.Acceleration;
            Agility = (float)sqlPlayer.Agility;
            Jumping = (float)sqlPlayer.Jumping;
            Stamina = (float)sqlPlayer.Stamina;
            Resistance = (float)sqlPlayer.Resistance;
            Coordination = (float)sqlPlayer.Coordination;
            Intelligence = (float)sqlPlayer.Intelligence;
            Discipline = (float)sqlPlayer.Discipline;
            // Moral and MoralBase start equal; later steps adjust them separately.
            Moral = (float)sqlPlayer.Moral;
            MoralBase = (float)sqlPlayer.Moral;
            Playmaker = (float)sqlPlayer.Playmaker;
            Work_Ethic = (float)sqlPlayer.Work_Ethic;
            Life_Style = (float)sqlPlayer.Life_Style;
            Arm = (float)sqlPlayer.Arm;
            Hand = (float)sqlPlayer.Hand;
            Foot = (float)sqlPlayer.Foot;
            Kick = (float)sqlPlayer.Kick;
            // Only the PRO league marks the player as pro.
            IsPro = (typeLeague == TypeLeague.PRO);
            Loyalty = (byte)sqlPlayer.Loyalty;
            Affinity = (byte)sqlPlayer.Affinity;
            RefuseToPlay = (bool)sqlPlayer.RefuseToPlay;

            // A joined injury row restores the injury type, seriousness and time-off flag, but
            // IsInjured stays false. That flag only marks injuries taken during this match, which
            // ReleaseMatch then persists.
            IsInjured = false;
            SqlPlayerInjury sqlPlayerInjury = sqlPlayer.GetJoin<SqlPlayerInjury>();
            if (sqlPlayerInjury != null)
            {
                TypeInjury = (TypeInjury)sqlPlayerInjury.TypeInjury;
                IsSerious = (bool)sqlPlayerInjury.IsSerious;
                IsTimeOff = (bool)sqlPlayerInjury.TimeOff;
            }
            else
            {
                // With no injury row the type is Undefined, which makes InitMatch skip injury
                // penalties and lets Injure draw a fresh type.
                TypeInjury = TypeInjury.Undefined;
            }
            SqlPlayerSuspension sqlPlayerSuspension = sqlPlayer.GetJoin<SqlPlayerSuspension>();
            // Any joined suspension row marks the player suspended, whatever it contains.
            IsSuspended = (sqlPlayerSuspension != null);

            // The fields are written directly because the MotivationMin setter only accepts lower
            // values. Starting from 0, setting it to 5 through the property would leave it at 0.
            _motivation = 5;
            _motivationMin = 5;
            _motivationMax = 5;
            Momentum = 0;
            // The current shape starts at 0, so this goes through the 0..10 clamp and sets full
            // shape.
            Shape = 10;
            NumberGameOnField = 0;
            // The rest counter starts at -1 while the on-field counter starts at 0.
            NumberGameRest = -1;
        }
    }
}
