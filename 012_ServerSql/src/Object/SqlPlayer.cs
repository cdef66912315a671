/*
 * Holds one player row as public nullable backing fields, each wrapped by a property of the same
 * name without the Field suffix. Every setter compares the new value with the stored one and, only
 * when they differ, stores it and calls RaisePropertyChanged with the property's name, so
 * assigning the value already held raises nothing. Writing a backing field directly skips that
 * call. The other partial parts read these properties: SetManagerAverage averages thirteen of the
 * ratings and KeepPosition copies Position, while GetPlayerProfile and GetPlayerProfileShort build
 * display names from Surname and Name.
 */
using System;
using System.Runtime.Serialization;

namespace Server.Sql.Object
{
    /// <summary>
    /// A row of TablePlayer, as SqlTablePlayer maps it; a null member is left out of an update.
    /// The backing fields are public so that generators can pass them by ref.
    /// </summary>
    [Serializable]
    public partial class SqlPlayer : SqlObject
    {
        /// <summary>
        /// Both strings may be null; GetPlayerProfile then formats a missing one as an empty
        /// string, and GetPlayerProfileShort falls back to Surname alone when Name is null or
        /// empty.
        /// </summary>
        public string SurnameField;
        public string NameField;
        /// <summary>
        /// The ids and enum values below are nullable, so a player built by SqlPlayer(ulong id)
        /// carries none of them until they are set.
        /// </summary>
        public ulong? IdWorldField;
        public TypeLeague? TypeLeagueField;
        public ulong? IdTeamField;
        public ulong? IdTeamPreviousField;
        public Player_Type? IdPlayerTypeField;
        public byte? TitularField;
        public ulong? IdTeamHighSchoolField;
        public ulong? IdTeamUniversityField;
        public bool? SignedField;
        public byte? NumberField;
        public byte? YearField;
        /// <summary>
        /// Height and Weight sit among the float ratings but are not part of the mean
        /// SetManagerAverage computes.
        /// </summary>
        public float? HeightField;
        public float? WeightField;
        /// <summary>
        /// Strenght through Stamina, with Coordination, Intelligence, Discipline and the four from
        /// Arm to Kick, are the thirteen values SetManagerAverage averages, skipping nulls: a
        /// player with only Speed = 60 and Arm = 80 set gets Average 70.
        /// </summary>
        public float? StrenghtField;
        public float? SpeedField;
        public float? AccelerationField;
        public float? AgilityField;
        public float? JumpingField;
        public float? StaminaField;
        /// <summary>
        /// Resistance is not in that mean, and neither are Moral, Playmaker, Work_Ethic or
        /// Life_Style.
        /// </summary>
        public float? ResistanceField;
        public float? CoordinationField;
        public float? IntelligenceField;
        public float? DisciplineField;
        public float? MoralField;
        public float? PlaymakerField;
        public float? Work_EthicField;
        public float? Life_StyleField;
        public float? ArmField;
        public float? HandField;
        public float? FootField;
        public float? KickField;
        public ushort? FameField;
        public byte? LoyaltyField;
        public byte? AffinityField;
        /// <summary>
        /// The SqlPlayerAllField constructor sets AffinityOld, IdTeamPrevious, Number and Fame to 0
        /// through their properties, so on that subclass these four start non-null while a plain
        /// SqlPlayer leaves them null; each of those assignments is a change from null, so it
        /// raises its name during construction.
        /// </summary>
        public byte? AffinityOldField;
        public bool? RefuseToPlayField;
        public byte? WeekInjuryField;
        public byte? WeekSuspensionField;
        /// <summary>
        /// PositionField is the only value-type field here that is not nullable, so a new player
        /// holds 0 and Position can never be null; KeepPosition copies it into PreviousPosition, a
        /// plain field with no change notification.
        /// </summary>
        public long PositionField;
        public ulong? IdSkillOneField;
        public ulong? IdSkillTwoField;

        [DataMember(IsRequired = true)]
        public string Surname
        {
            get { return SurnameField; }
            set
            {
                // Strings are compared by reference, not by text: assigning a separately built
                // "Doe" over a stored "Doe" counts as a change, so the field is replaced and
                // "Surname" is raised although the text is the same. Null over null is equal and
                // raises nothing.
                if (object.ReferenceEquals(SurnameField, value) != true)
                {
                    SurnameField = value;
                    // The name passed is a literal; renaming the property means changing this
                    // string too, or the call keeps carrying the old name.
                    RaisePropertyChanged("Surname");
                }
            }
        }

        [DataMember(IsRequired = true)]
        public string Name
        {
            get { return NameField; }
            set
            {
                // Same reference rule as Surname; setting Name to null or "" makes
                // GetPlayerProfileShort return Surname alone.
                if (object.ReferenceEquals(NameField, value) != true)
                {
                    NameField = value;
                    RaisePropertyChanged("Name");
                }
            }
        }

        [DataMember(IsRequired = true)]
        public ulong? IdWorld
        {
            get { return IdWorldField; }
            set
            {
                // Nullable Equals treats null and null as equal and compares the values otherwise:
                // setting IdWorld to 5 when it holds 5 does nothing, while 5 over null, or null
                // over 5, stores the new value and raises "IdWorld".
                if (IdWorldField.Equals(value) != true)
                {
                    IdWorldField = value;
                    RaisePropertyChanged("IdWorld");
                }
            }
        }

        [DataMember(IsRequired = true)]
        public TypeLeague? TypeLeague
        {
            get { return TypeLeagueField; }
            set
            {
                // For an enum the comparison is on the enum value, so reassigning the league
                // already held leaves the field untouched and raises nothing.
                if (TypeLeagueField.Equals(value) != true)
                {
                    TypeLeagueField = value;
                    RaisePropertyChanged("TypeLeague");
                }
            }
        }

        [DataMember(IsRequired = true)]
        public ulong? IdTeam
        {
            get { return IdTeamField; }
            set
            {
                // Setting IdTeam does not touch IdTeamPrevious; the two are separate members and
                // each raises only its own name.
                if (IdTeamField.Equals(value) != true)
                {
                    IdTeamField = value;
                    RaisePropertyChanged("IdTeam");
                }
            }
        }

        [DataMember(IsRequired = true)]
        public ulong? IdTeamPrevious
        {
            get { return IdTeamPreviousField; }
            set
            {
                if (IdTeamPreviousField.Equals(value) != true)
                {
                    IdTeamPreviousField = value;
                    RaisePropertyChanged("IdTeamPrevious");
                }
            }
        }

        [DataMember(IsRequired = true)]
        public Player_Type? IdPlayerType
        {
            get { return IdPlayerTypeField; }
            set
            {
                if (IdPlayerTypeField.Equals(value) != true)
                {
                    IdPlayerTypeField = value;
                    RaisePropertyChanged("IdPlayerType");
                }
            }
        }

        [DataMember(IsRequired = true)]
        public byte? Titular
        {
            get { return TitularField; }
            set
            {
                if (TitularField.Equals(value) != true)
                {
                    TitularField = value;
                    RaisePropertyChanged("Titular");
                }
            }
        }

        [DataMember(IsRequired = true)]
        public ulong? IdTeamHighSchool
        {
            get { return IdTeamHighSchoolField; }
            set
            {
                if (IdTeamHighSchoolField.Equals(value) != true)
                {
                    IdTeamHighSchoolField = value;
                    RaisePropertyChanged("IdTeamHighSchool");
                }
            }
        }

        [DataMember(IsRequired = true)]
        public ulong? IdTeamUniversity
        {
            get { return IdTeamUniversityField; }
            set
            {
                if (IdTeamUniversityField.Equals(value) != true)
                {
                    IdTeamUniversityField = value;
                    RaisePropertyChanged("IdTeamUniversity");
                }
            }
        }

        [DataMember(IsRequired = true)]
        public bool? Signed
        {
            get { return SignedField; }
            set
            {
                // For bool?, false and null differ: setting Signed to false on a fresh player
                // stores false and raises "Signed".
                if (SignedField.Equals(value) != true)
                {
                    SignedField = value;
                    RaisePropertyChanged("Signed");
                }
            }
        }

        [DataMember(IsRequired = true)]
        public byte? Number
        {
            get { return NumberField; }
            set
            {
                if (NumberField.Equals(value) != true)
                {
                    NumberField = value;
                    RaisePropertyChanged("Number");
                }
            }
        }

        [DataMember(IsRequired = true)]
        public byte? Year
        {
            get { return YearField; }
            set
            {
                if (YearField.Equals(value) != true)
                {
                    YearField = value;
                    RaisePropertyChanged("Year");
                }
            }
        }

        [DataMember(IsRequired = true)]
        public float? Height
        {
            get { return HeightField; }
            set
            {
                if (HeightField.Equals(value) != true)
                {
                    HeightField = value;
                    RaisePropertyChanged("Height");
                }
            }
        }

        [DataMember(IsRequired = true)]
        public float? Weight
        {
            get { return WeightField; }
            set
            {
                if (WeightField.Equals(value) != true)
                {
                    WeightField = value;
                    RaisePropertyChanged("Weight");
                }
            }
        }

        [DataMember(IsRequired = true)]
        public float? Strenght
        {
            get { return StrenghtField; }
            set
            {
                // float Equals counts NaN as equal to NaN and 0 as equal to -0, so assigning NaN
                // over NaN, or -0 over 0, stores nothing and raises nothing, unlike the ==
                // operator, which never finds NaN equal.
                if (StrenghtField.Equals(value) != true)
                {
                    StrenghtField = value;
                    RaisePropertyChanged("Strenght");
                }
            }
        }

        [DataMember(IsRequired = true)]
        public float? Speed
        {
            get { return SpeedField; }
            set
            {
                // Setting a rating to null after it held a value is a change, so the field is
                // cleared and "Speed" is raised; SetManagerAverage then leaves it out of the mean.
                if (SpeedField.Equals(value) != true)
                {
                    SpeedField = value;
                    RaisePropertyChanged("Speed");
                }
            }
        }

        [DataMember(IsRequired = true)]
        public float? Acceleration
        {
            get { return AccelerationField; }
            set
            {
                if (AccelerationField.Equals(value) != true)
                {
                    AccelerationField = value;
                    RaisePropertyChanged("Acceleration");
                }
            }
        }

        [DataMember(IsRequired = true)]
        public float? Agility
        {
            get { return AgilityField; }
            set
            {
                if (AgilityField.Equals(value) != true)
                {
                    AgilityField = value;
                    RaisePropertyChanged("Agility");
                }
            }
        }

        [DataMember(IsRequired = true)]
        public float? Jumping
        {
            get { return JumpingField; }
            set
            {
                if (JumpingField.Equals(value) != true)
                {
                    JumpingField = value;
                    RaisePropertyChanged("Jumping");
                }
            }
        }

        [DataMember(IsRequired = true)]
        public float? Stamina
        {
            get { return StaminaField; }
            set
            {
                if (StaminaField.Equals(value) != true)
                {
                    StaminaField = value;
                    RaisePropertyChanged("Stamina");
                }
            }
        }

        [DataMember(IsRequired = true)]
        public float? Resistance
        {
            get { return ResistanceField; }
            set
            {
                if (ResistanceField.Equals(value) != true)
                {
                    ResistanceField = value;
                    RaisePropertyChanged("Resistance");
                }
            }
        }

        [DataMember(IsRequired = true)]
        public float? Coordination
        {
            get { return CoordinationField; }
            set
            {
                if (CoordinationField.Equals(value) != true)
                {
                    CoordinationField = value;
                    RaisePropertyChanged("Coordination");
                }
            }
        }

        [DataMember(IsRequired = true)]
        public float? Intelligence
        {
            get { return IntelligenceField; }
            set
            {
                if (IntelligenceField.Equals(value) != true)
                {
                    IntelligenceField = value;
                    RaisePropertyChanged("Intelligence");
                }
            }
        }

        [DataMember(IsRequired = true)]
        public float? Discipline
        {
            get { return DisciplineField; }
            set
            {
                if (DisciplineField.Equals(value) != true)
                {
                    DisciplineField = value;
                    RaisePropertyChanged("Discipline");
                }
            }
        }

        [DataMember(IsRequired = true)]
        public float? Moral
        {
            get { return MoralField; }
            set
            {
                if (MoralField.Equals(value) != true)
                {
                    MoralField = value;
                    RaisePropertyChanged("Moral");
                }
            }
        }

        [DataMember(IsRequired = true)]
        public float? Playmaker
        {
            get { return PlaymakerField; }
            set
            {
                if (PlaymakerField.Equals(value) != true)
                {
                    PlaymakerField = value;
                    RaisePropertyChanged("Playmaker");
                }
            }
        }

        [DataMember(IsRequired = true)]
        public float? Work_Ethic
        {
            get { return Work_EthicField; }
            set
            {
                if (Work_EthicField.Equals(value) != true)
                {
                    Work_EthicField = value;
                    RaisePropertyChanged("Work_Ethic");
                }
            }
        }

        [DataMember(IsRequired = true)]
        public float? Life_Style
        {
            get { return Life_StyleField; }
            set
            {
                if (Life_StyleField.Equals(value) != true)
                {
                    Life_StyleField = value;
                    RaisePropertyChanged("Life_Style");
                }
            }
        }

        [DataMember(IsRequired = true)]
        public float? Arm
        {
            get { return ArmField; }
            set
            {
                if (ArmField.Equals(value) != true)
                {
                    ArmField = value;
                    RaisePropertyChanged("Arm");
                }
            }
        }

        [DataMember(IsRequired = true)]
        public float? Hand
        {
            get { return HandField; }
            set
            {
                if (HandField.Equals(value) != true)
                {
                    HandField = value;
                    RaisePropertyChanged("Hand");
                }
            }
        }

        [DataMember(IsRequired = true)]
        public float? Foot
        {
            get { return FootField; }
            set
            {
                if (FootField.Equals(value) != true)
                {
                    FootField = value;
                    RaisePropertyChanged("Foot");
                }
            }
        }

        [DataMember(IsRequired = true)]
        public float? Kick
        {
            get { return KickField; }
            set
            {
                if (KickField.Equals(value) != true)
                {
                    KickField = value;
                    RaisePropertyChanged("Kick");
                }
            }
        }

        [DataMember(IsRequired = true)]
        public ushort? Fame
        {
            get { return FameField; }
            set
            {
                if (FameField.Equals(value) != true)
                {
                    FameField = value;
                    RaisePropertyChanged("Fame");
                }
            }
        }

        [DataMember(IsRequired = true)]
        public byte? Loyalty
        {
            get { return LoyaltyField; }
            set
            {
                if (LoyaltyField.Equals(value) != true)
                {
                    LoyaltyField = value;
                    RaisePropertyChanged("Loyalty");
                }
            }
        }

        [DataMember(IsRequired = true)]
        public byte? Affinity
        {
            get { return AffinityField; }
            set
            {
                if (AffinityField.Equals(value) != true)
                {
                    // Affinity and AffinityOld are separate members: setting Affinity leaves
                    // AffinityOld as it was.
                    AffinityField = value;
                    RaisePropertyChanged("Affinity");
                }
            }
        }

        [DataMember(IsRequired = true)]
        public byte? AffinityOld
        {
            get { return AffinityOldField; }
            set
            {
                if (AffinityOldField.Equals(value) != true)
                {
                    AffinityOldField = value;
                    RaisePropertyChanged("AffinityOld");
                }
            }
        }

        [DataMember(IsRequired = true)]
        public bool? RefuseToPlay
        {
            get { return RefuseToPlayField; }
            set
            {
                if (RefuseToPlayField.Equals(value) != true)
                {
                    RefuseToPlayField = value;
                    RaisePropertyChanged("RefuseToPlay");
                }
            }
        }

        [DataMember(IsRequired = true)]
        public byte? WeekInjury
        {
            get { return WeekInjuryField; }
            set
            {
                if (WeekInjuryField.Equals(value) != true)
                {
                    WeekInjuryField = value;
                    RaisePropertyChanged("WeekInjury");
                }
            }
        }

        [DataMember(IsRequired = true)]
        public byte? WeekSuspension
        {
            get { return WeekSuspensionField; }
            set
            {
                if (WeekSuspensionField.Equals(value) != true)
                {
                    WeekSuspensionField = value;
                    RaisePropertyChanged("WeekSuspension");
                }
            }
        }

        [DataMember(IsRequired = true)]
        public long Position
        {
            get { return PositionField; }
            set
            {
                // Position compares plain long values, so setting 3 over 3 raises nothing. Call
                // KeepPosition before assigning the new rank; in the reverse order
                // PreviousPosition would receive the new rank instead of the old one.
                if (PositionField.Equals(value) != true)
                {
                    PositionField = value;
                    RaisePropertyChanged("Position");
                }
            }
        }

        [DataMember(IsRequired = true)]
        public ulong? IdSkillOne
        {
            get { return IdSkillOneField; }
            set
            {
                if (IdSkillOneField.Equals(value) != true)
                {
                    IdSkillOneField = value;
                    RaisePropertyChanged("IdSkillOne");
                }
            }
        }

        [DataMember(IsRequired = true)]
        public ulong? IdSkillTwo
        {
            get { return IdSkillTwoField; }
            set
            {
                if (IdSkillTwoField.Equals(value) != true)
                {
                    IdSkillTwoField = value;
                    RaisePropertyChanged("IdSkillTwo");
                }
            }
        }

        /// <summary>The player's full name, surname first.</summary>
        public string GetPlayerProfile()
        {
            // string.Format writes a null argument as an empty string, so Surname "Doe" with Name
            // null gives "Doe " with a trailing space, and both null give a single space.
            return string.Format("{0} {1}", Surname, Name);
        }

        /// <summary>The player's initial and surname, e.g. "J. Doe".</summary>
        public string GetPlayerProfileShort()
        {
            // Surname is returned as it is, so the result may itself be null.
            if (string.IsNullOrEmpty(Name))
                return Surname;
            // Name[0] is the first character unchanged, so Name "ann" with Surname "Doe" gives "a.
            // Doe"; a null Surname leaves "a. " with a trailing space.
            return string.Format("{0}. {1}", Name[0], Surname);
        }
    }
}
