/*
 * Holds one match's statistics record as nullable properties: team ids, winner, world, league,
 * season, week, total, per-quarter and overtime scores, possession, timings, status, end date and
 * a seed. Each property has its own private field, and each setter stores a new value and calls
 * the inherited RaisePropertyChanged with the property's name only when the value differs from the
 * stored one. The two team constructors give every property a value of zero, Undefined or the
 * current local time. The Id and status constructors set only the one or two values they take and
 * leave every other property null.
 */
using System;
using System.Runtime.Serialization;
namespace Server.Sql.Object
{
    /// <summary>
    /// Formatter-based serialization writes the private backing fields directly, so SqlObject must
    /// also be serializable for an instance to be serialized.
    /// </summary>
    [Serializable]
    public class SqlStatMatch : SqlObject
    {
		#region MEMBERS
        #region MEMBER(DateEnd)
        /// <summary>
        /// Null here means no value was ever assigned; the Id-only and status-only constructors
        /// leave it null, while both team constructors store the construction moment in it.
        /// </summary>
        private Nullable<System.DateTime> DateEndField;
        /// <summary>
        /// IsRequired = true tells a data-contract serializer this member must be present on read;
        /// it does not stop the property holding null in memory.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired = true)]
		public Nullable<System.DateTime> DateEnd
        {
            get { return this.DateEndField; }
            set
            {
                // Nullable Equals treats two nulls as equal and a null against a value as
                // different. Assigning null to a null field, or 5 over 5, does nothing, while null
                // to 5 or 5 to null stores the value and raises one notice.
                if ((this.DateEndField.Equals(value) != true))
                {
                    // The field is written before the notice, so a handler that reads DateEnd
                    // during the callback already sees the new value.
                    this.DateEndField = value;
                    this.RaisePropertyChanged("DateEnd");
                }
            }
        }
		#endregion
        #region MEMBER(IdStatReplay)
        /// <summary>
        /// Starts null; both team constructors set it to 0, and no code in this class links it to
        /// any other property.
        /// </summary>
        private Nullable<ulong> IdStatReplayField;
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired = true)]
		public Nullable<ulong> IdStatReplay
        {
            get { return this.IdStatReplayField; }
            set
            {
                // Same change test as every other setter here: only a real difference between old
                // and new value leads to storing and notifying.
                if ((this.IdStatReplayField.Equals(value) != true))
                {
                    this.IdStatReplayField = value;
                    this.RaisePropertyChanged("IdStatReplay");
                }
            }
        }
		#endregion
        #region MEMBER(IdTeamLocal)
        /// <summary>
        /// Set from the first argument of the two-argument constructor and to 0 by the
        /// parameterless one.
        /// </summary>
        private Nullable<ulong> IdTeamLocalField;
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired = true)]
		public Nullable<ulong> IdTeamLocal
        {
            get { return this.IdTeamLocalField; }
            set
            {
                if ((this.IdTeamLocalField.Equals(value) != true))
                {
                    this.IdTeamLocalField = value;
                    this.RaisePropertyChanged("IdTeamLocal");
                }
            }
        }
		#endregion
        #region MEMBER(IdTeamVisitor)
        /// <summary>
        /// Set from the second argument of the two-argument constructor; nothing here checks that
        /// it differs from IdTeamLocal.
        /// </summary>
        private Nullable<ulong> IdTeamVisitorField;
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired = true)]
		public Nullable<ulong> IdTeamVisitor
        {
            get { return this.IdTeamVisitorField; }
            set
            {
                if ((this.IdTeamVisitorField.Equals(value) != true))
                {
                    this.IdTeamVisitorField = value;
                    this.RaisePropertyChanged("IdTeamVisitor");
                }
            }
        }
		#endregion
        #region MEMBER(IdTeamWin)
        /// <summary>
        /// Both team constructors start this at 0, and nothing in this class derives it from the
        /// scores or checks it against the two team ids.
        /// </summary>
        private Nullable<ulong> IdTeamWinField;
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired = true)]
		public Nullable<ulong> IdTeamWin
        {
            get { return this.IdTeamWinField; }
            set
            {
                if ((this.IdTeamWinField.Equals(value) != true))
                {
                    this.IdTeamWinField = value;
                    this.RaisePropertyChanged("IdTeamWin");
                }
            }
        }
		#endregion
        #region MEMBER(IdWorld)
        /// <summary>
        /// Starts at 0 in both team constructors and stays null in the Id and status constructors.
        /// </summary>
        private Nullable<ulong> IdWorldField;
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired = true)]
		public Nullable<ulong> IdWorld
        {
            get { return this.IdWorldField; }
            set
            {
                if ((this.IdWorldField.Equals(value) != true))
                {
                    this.IdWorldField = value;
                    this.RaisePropertyChanged("IdWorld");
                }
            }
        }
		#endregion
        #region MEMBER(PossessionLocal)
        /// <summary>
        /// The possession pair are independent counters; nothing in this class makes them add up to
        /// any total or compares them with each other.
        /// </summary>
        private Nullable<uint> PossessionLocalField;
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired = true)]
		public Nullable<uint> PossessionLocal
        {
            get { return this.PossessionLocalField; }
            set
            {
                if ((this.PossessionLocalField.Equals(value) != true))
                {
                    this.PossessionLocalField = value;
                    this.RaisePropertyChanged("PossessionLocal");
                }
            }
        }
		#endregion
        #region MEMBER(PossessionVisitor)
        /// <summary>
        /// Like PossessionLocal, this is 0 after either team constructor and null after the other
        /// three.
        /// </summary>
        private Nullable<uint> PossessionVisitorField;
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired = true)]
		public Nullable<uint> PossessionVisitor
        {
            get { return this.PossessionVisitorField; }
            set
            {
                if ((this.PossessionVisitorField.Equals(value) != true))
                {
                    this.PossessionVisitorField = value;
                    this.RaisePropertyChanged("PossessionVisitor");
                }
            }
        }
		#endregion
        #region MEMBER(ScoreLocal)
        /// <summary>
        /// ScoreLocal is stored independently of ScoreLocalQ1 to ScoreLocalQ4 and ScoreLocalOT; no
        /// code here sums the periods, so a caller that changes one must keep the others consistent
        /// itself.
        /// </summary>
        private Nullable<uint> ScoreLocalField;
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired = true)]
		public Nullable<uint> ScoreLocal
        {
            get { return this.ScoreLocalField; }
            set
            {
                if ((this.ScoreLocalField.Equals(value) != true))
                {
                    this.ScoreLocalField = value;
                    this.RaisePropertyChanged("ScoreLocal");
                }
            }
        }
		#endregion
        #region MEMBER(ScoreLocalOT)
        /// <summary>
        /// Overtime score for the local side, kept apart from the four quarter fields and from
        /// ScoreLocal.
        /// </summary>
        private Nullable<uint> ScoreLocalOTField;
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired = true)]
		public Nullable<uint> ScoreLocalOT
        {
            get { return this.ScoreLocalOTField; }
            set
            {
                if ((this.ScoreLocalOTField.Equals(value) != true))
                {
                    this.ScoreLocalOTField = value;
                    this.RaisePropertyChanged("ScoreLocalOT");
                }
            }
        }
		#endregion
        #region MEMBER(ScoreLocalQ1)
        /// <summary>
        /// The four quarter fields and the overtime field for each side each raise their own
        /// notice, so setting a full box score raises one notice per field that changes.
        /// </summary>
        private Nullable<uint> ScoreLocalQ1Field;
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired = true)]
		public Nullable<uint> ScoreLocalQ1
        {
            get { return this.ScoreLocalQ1Field; }
            set
            {
                if ((this.ScoreLocalQ1Field.Equals(value) != true))
                {
                    this.ScoreLocalQ1Field = value;
                    this.RaisePropertyChanged("ScoreLocalQ1");
                }
            }
        }
		#endregion
        #region MEMBER(ScoreLocalQ2)
        private Nullable<uint> ScoreLocalQ2Field;
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired = true)]
		public Nullable<uint> ScoreLocalQ2
        {
            get { return this.ScoreLocalQ2Field; }
            set
            {
                if ((this.ScoreLocalQ2Field.Equals(value) != true))
                {
                    this.ScoreLocalQ2Field = value;
                    this.RaisePropertyChanged("ScoreLocalQ2");
                }
            }
        }
		#endregion
        #region MEMBER(ScoreLocalQ3)
        /// <summary>
        /// As with the other quarter fields, uint means a score can never be negative, and the
        /// setter adds no upper bound.
        /// </summary>
        private Nullable<uint> ScoreLocalQ3Field;
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired = true)]
		public Nullable<uint> ScoreLocalQ3
        {
            get { return this.ScoreLocalQ3Field; }
            set
            {
                if ((this.ScoreLocalQ3Field.Equals(value) != true))
                {
                    this.ScoreLocalQ3Field = value;
                    this.RaisePropertyChanged("ScoreLocalQ3");
                }
            }
        }
		#endregion
        #region MEMBER(ScoreLocalQ4)
        private Nullable<uint> ScoreLocalQ4Field;
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired = true)]
		public Nullable<uint> ScoreLocalQ4
        {
            get { return this.ScoreLocalQ4Field; }
            set
            {
                if ((this.ScoreLocalQ4Field.Equals(value) != true))
                {
                    this.ScoreLocalQ4Field = value;
                    this.RaisePropertyChanged("ScoreLocalQ4");
                }
            }
        }
		#endregion
        #region MEMBER(ScoreVisitor)
        /// <summary>
        /// Total for the visiting side; like ScoreLocal it is not recomputed from ScoreVisitorQ1 to
        /// ScoreVisitorQ4 or ScoreVisitorOT.
        /// </summary>
        private Nullable<uint> ScoreVisitorField;
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired = true)]
		public Nullable<uint> ScoreVisitor
        {
            get { return this.ScoreVisitorField; }
            set
            {
                if ((this.ScoreVisitorField.Equals(value) != true))
                {
                    this.ScoreVisitorField = value;
                    this.RaisePropertyChanged("ScoreVisitor");
                }
            }
        }
		#endregion
        #region MEMBER(ScoreVisitorOT)
        /// <summary>
        /// Visitor overtime score, starting at 0 in both team constructors.
        /// </summary>
        private Nullable<uint> ScoreVisitorOTField;
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired = true)]
		public Nullable<uint> ScoreVisitorOT
        {
            get { return this.ScoreVisitorOTField; }
            set
            {
                if ((this.ScoreVisitorOTField.Equals(value) != true))
                {
                    this.ScoreVisitorOTField = value;
                    this.RaisePropertyChanged("ScoreVisitorOT");
                }
            }
        }
		#endregion
        #region MEMBER(ScoreVisitorQ1)
        /// <summary>
        /// Visitor quarter fields mirror the local ones field for field.
        /// </summary>
        private Nullable<uint> ScoreVisitorQ1Field;
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired = true)]
		public Nullable<uint> ScoreVisitorQ1
        {
            get { return this.ScoreVisitorQ1Field; }
            set
            {
                if ((this.ScoreVisitorQ1Field.Equals(value) != true))
                {
                    this.ScoreVisitorQ1Field = value;
                    this.RaisePropertyChanged("ScoreVisitorQ1");
                }
            }
        }
		#endregion
        #region MEMBER(ScoreVisitorQ2)
        private Nullable<uint> ScoreVisitorQ2Field;
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired = true)]
		public Nullable<uint> ScoreVisitorQ2
        {
            get { return this.ScoreVisitorQ2Field; }
            set
            {
                if ((this.ScoreVisitorQ2Field.Equals(value) != true))
                {
                    this.ScoreVisitorQ2Field = value;
                    this.RaisePropertyChanged("ScoreVisitorQ2");
                }
            }
        }
		#endregion
        #region MEMBER(ScoreVisitorQ3)
        private Nullable<uint> ScoreVisitorQ3Field;
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired = true)]
		public Nullable<uint> ScoreVisitorQ3
        {
            get { return this.ScoreVisitorQ3Field; }
            set
            {
                if ((this.ScoreVisitorQ3Field.Equals(value) != true))
                {
                    this.ScoreVisitorQ3Field = value;
                    this.RaisePropertyChanged("ScoreVisitorQ3");
                }
            }
        }
		#endregion
        #region MEMBER(ScoreVisitorQ4)
        private Nullable<uint> ScoreVisitorQ4Field;
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired = true)]
		public Nullable<uint> ScoreVisitorQ4
        {
            get { return this.ScoreVisitorQ4Field; }
            set
            {
                if ((this.ScoreVisitorQ4Field.Equals(value) != true))
                {
                    this.ScoreVisitorQ4Field = value;
                    this.RaisePropertyChanged("ScoreVisitorQ4");
                }
            }
        }
		#endregion
        #region MEMBER(Season)
        /// <summary>
        /// Season and Week are plain unsigned numbers; the setters accept any uint, including 0,
        /// which both team constructors use as the start value.
        /// </summary>
        private Nullable<uint> SeasonField;
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired = true)]
		public Nullable<uint> Season
        {
            get { return this.SeasonField; }
            set
            {
                if ((this.SeasonField.Equals(value) != true))
                {
                    this.SeasonField = value;
                    this.RaisePropertyChanged("Season");
                }
            }
        }
		#endregion
        #region MEMBER(Seed)
        /// <summary>
        /// Stored as given and never read or used by any other member of this class.
        /// </summary>
        private Nullable<uint> SeedField;
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired = true)]
		public Nullable<uint> Seed
        {
            get { return this.SeedField; }
            set
            {
                if ((this.SeedField.Equals(value) != true))
                {
                    this.SeedField = value;
                    this.RaisePropertyChanged("Seed");
                }
            }
        }
		#endregion
        #region MEMBER(TimeAggreg)
        /// <summary>
        /// TimeAggreg and TimeMatch are separate unsigned values; this class neither relates them
        /// nor sets them apart from the constructors' 0.
        /// </summary>
        private Nullable<uint> TimeAggregField;
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired = true)]
		public Nullable<uint> TimeAggreg
        {
            get { return this.TimeAggregField; }
            set
            {
                if ((this.TimeAggregField.Equals(value) != true))
                {
                    this.TimeAggregField = value;
                    this.RaisePropertyChanged("TimeAggreg");
                }
            }
        }
		#endregion
        #region MEMBER(TimeMatch)
        private Nullable<uint> TimeMatchField;
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired = true)]
		public Nullable<uint> TimeMatch
        {
            get { return this.TimeMatchField; }
            set
            {
                if ((this.TimeMatchField.Equals(value) != true))
                {
                    this.TimeMatchField = value;
                    this.RaisePropertyChanged("TimeMatch");
                }
            }
        }
		#endregion
        #region MEMBER(TypeLeague)
        /// <summary>
        /// Inside this class the name TypeLeague refers to this property, so the constructors reach
        /// the enum value through the Sql namespace qualifier as Sql.TypeLeague.Undefined.
        /// </summary>
        private Nullable<TypeLeague> TypeLeagueField;
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired = true)]
		public Nullable<TypeLeague> TypeLeague
        {
            get { return this.TypeLeagueField; }
            set
            {
                if ((this.TypeLeagueField.Equals(value) != true))
                {
                    this.TypeLeagueField = value;
                    this.RaisePropertyChanged("TypeLeague");
                }
            }
        }
		#endregion
        #region MEMBER(TypeMatch)
        /// <summary>
        /// For the same reason as TypeLeague, the constructors write Sql.TypeMatch.Undefined,
        /// because TypeMatch alone would mean this property.
        /// </summary>
        private Nullable<TypeMatch> TypeMatchField;
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired = true)]
		public Nullable<TypeMatch> TypeMatch
        {
            get { return this.TypeMatchField; }
            set
            {
                if ((this.TypeMatchField.Equals(value) != true))
                {
                    this.TypeMatchField = value;
                    this.RaisePropertyChanged("TypeMatch");
                }
            }
        }
		#endregion
        #region MEMBER(TypeStatus)
        /// <summary>
        /// The only property set by all three non-Id-only constructors; the status-only
        /// constructors store whatever enum value they receive without a check.
        /// </summary>
        private Nullable<TypeStatus> TypeStatusField;
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired = true)]
		public Nullable<TypeStatus> TypeStatus
        {
            get { return this.TypeStatusField; }
            set
            {
                if ((this.TypeStatusField.Equals(value) != true))
                {
                    this.TypeStatusField = value;
                    this.RaisePropertyChanged("TypeStatus");
                }
            }
        }
		#endregion
        #region MEMBER(Week)
        /// <summary>
        /// Week starts at 0 in both team constructors and has no upper bound in its setter.
        /// </summary>
        private Nullable<uint> WeekField;
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired = true)]
		public Nullable<uint> Week
        {
            get { return this.WeekField; }
            set
            {
                if ((this.WeekField.Equals(value) != true))
                {
                    this.WeekField = value;
                    this.RaisePropertyChanged("Week");
                }
            }
        }
		#endregion
		#endregion
        #region CTOR
        /// <summary>
        /// Every assignment goes through the setter, and each field starts null, so every line here
        /// differs from the stored value and raises one property-changed notice.
        /// </summary>
        public SqlStatMatch()
        {
            this.IdTeamLocal = 0;
            this.IdTeamVisitor = 0;
			this.IdStatReplay = 0;
			this.TypeMatch = Sql.TypeMatch.Undefined;
			this.IdTeamWin = 0;
			this.IdWorld = 0;
			this.TypeLeague = Sql.TypeLeague.Undefined;
			this.Season = 0;
			this.Week = 0;
			this.ScoreLocal = 0;
			this.ScoreVisitor = 0;
			this.TypeStatus = Sql.TypeStatus.Undefined;
			// DateTime.Now is local time taken at construction, so two instances built at
			// different moments get different DateEnd values even with every other field equal.
			this.DateEnd = System.DateTime.Now;
			this.Seed = 0;
			this.ScoreVisitorQ1 = 0;
			this.ScoreVisitorQ2 = 0;
			this.ScoreVisitorQ3 = 0;
			this.ScoreVisitorQ4 = 0;
			this.ScoreVisitorOT = 0;
			this.ScoreLocalQ1 = 0;
			this.ScoreLocalQ2 = 0;
			this.ScoreLocalQ3 = 0;
			this.ScoreLocalQ4 = 0;
			this.ScoreLocalOT = 0;
			this.PossessionLocal = 0;
			this.PossessionVisitor = 0;
			this.TimeMatch = 0;
			this.TimeAggreg = 0;
        }
        /// <summary>
        /// Produces the same state as the parameterless constructor except for the two team ids,
        /// which come from the arguments instead of being 0.
        /// </summary>
        public SqlStatMatch(ulong IdTeamLocal, ulong IdTeamVisitor)
        {
            this.IdTeamLocal = IdTeamLocal;
            this.IdTeamVisitor = IdTeamVisitor;
			this.IdStatReplay = 0;
			this.TypeMatch = Sql.TypeMatch.Undefined;
			this.IdTeamWin = 0;
			this.IdWorld = 0;
			this.TypeLeague = Sql.TypeLeague.Undefined;
			this.Season = 0;
			this.Week = 0;
			this.ScoreLocal = 0;
			this.ScoreVisitor = 0;
			this.TypeStatus = Sql.TypeStatus.Undefined;
			// As in the parameterless constructor, the end date is the moment of construction, not
			// a value passed in.
			this.DateEnd = System.DateTime.Now;
			this.Seed = 0;
			this.ScoreVisitorQ1 = 0;
			this.ScoreVisitorQ2 = 0;
			this.ScoreVisitorQ3 = 0;
			this.ScoreVisitorQ4 = 0;
			this.ScoreVisitorOT = 0;
			this.ScoreLocalQ1 = 0;
			this.ScoreLocalQ2 = 0;
			this.ScoreLocalQ3 = 0;
			this.ScoreLocalQ4 = 0;
			this.ScoreLocalOT = 0;
			this.PossessionLocal = 0;
			this.PossessionVisitor = 0;
			this.TimeMatch = 0;
			this.TimeAggreg = 0;
        }
        /// <summary>
        /// Sets only the inherited Id; every property declared in this class stays null, so a
        /// consumer must treat nulls as unset.
        /// </summary>
        public SqlStatMatch(ulong Id)
        {
            this.Id = Id;
        }
		/// <summary>
		/// Sets Id and status only and leaves scores, teams and dates null.
		/// </summary>
		public SqlStatMatch(ulong Id, TypeStatus typeStatus)
		{
			this.Id = Id;
			// Goes through the setter, so it raises a TypeStatus notice unless the field already
			// holds an equal value.
			this.TypeStatus = typeStatus;
		}
		/// <summary>
		/// Leaves the inherited Id untouched and every other property of this class null.
		/// </summary>
		public SqlStatMatch(TypeStatus typeStatus)
		{
			this.TypeStatus = typeStatus;
		}
        #endregion
    }
}
