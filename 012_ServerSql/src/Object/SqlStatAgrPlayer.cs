/*
 * Serializable aggregated stat row for one player: ids, league, season, stat group, match type, a
 * rank with its criterion, and two pipe-separated strings holding stat headers and matching
 * values. Each property wraps a private field and calls the inherited RaisePropertyChanged only
 * when the value actually changes. The raw strings are split through StatHelper, either afresh on
 * each call (GetStats, GetHeader) or once and then cached (StatHeader, StatValues). The cached
 * lists are then paired position by position into the Stats collection of name/value descriptors.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Server.Sql.Tool.Stat;
using System.Runtime.Serialization;
using System.Collections.ObjectModel;

namespace Server.Sql.Object
{
    [Serializable]
    public class SqlStatAgrPlayer : SqlObject
    {

        #region Fields

        /// <summary>
        /// Backing fields. Code inside the class can write them directly, which skips the change
        /// notification that the properties raise.
        /// </summary>
        private System.Nullable<System.UInt64> IdPlayerField;
        private System.Nullable<System.UInt64> IdTeamField;
        private System.Nullable<TypeLeague> LeagueField;
        private string PlayerProfileField;
        private System.Nullable<System.UInt32> RankField;
        private System.Nullable<float> RankCriteriaField;
        private string RawStatsField;
        private string RawStatsHeaderField;
        private System.Nullable<System.UInt32> SeasonField;
        private System.Nullable<SqlStatGroup> StatGroupField;
        private System.Nullable<TypeMatch> TypeMatchField;
        #endregion

        #region Properties
        [DataMember(IsRequired = true)]
        public System.Nullable<System.UInt64> IdPlayer
        {
            get
            {
                return this.IdPlayerField;
            }
            set
            {
                // Nullable Equals compares presence and value. Setting 5 over null counts as a
                // change and notifies; setting 5 again matches and does nothing; null over null
                // also does nothing.
                if ((this.IdPlayerField.Equals(value) != true))
                {
                    this.IdPlayerField = value;
                    this.RaisePropertyChanged("IdPlayer");
                }
            }
        }
        [DataMember(IsRequired = true)]
        public System.Nullable<System.UInt64> IdTeam
        {
            get
            {
                return this.IdTeamField;
            }
            set
            {
                if ((this.IdTeamField.Equals(value) != true))
                {
                    this.IdTeamField = value;
                    this.RaisePropertyChanged("IdTeam");
                }
            }
        }
        [DataMember(IsRequired = true)]
        public System.Nullable<TypeLeague> League
        {
            get
            {
                return this.LeagueField;
            }
            set
            {
                if ((this.LeagueField.Equals(value) != true))
                {
                    this.LeagueField = value;
                    this.RaisePropertyChanged("League");
                }
            }
        }
        [DataMember(IsRequired = true)]
        public string PlayerProfile
        {
            get
            {
                return this.PlayerProfileField;
            }
            set
            {
                // Strings are compared by reference, so assigning a different string instance with
                // identical text still counts as a change and raises the notification.
                if ((object.ReferenceEquals(this.PlayerProfileField, value) != true))
                {
                    this.PlayerProfileField = value;
                    this.RaisePropertyChanged("PlayerProfile");
                }
            }
        }
        [DataMember(IsRequired = true)]
        public System.Nullable<System.UInt32> Rank
        {
            get
            {
                return this.RankField;
            }
            set
            {
                if ((this.RankField.Equals(value) != true))
                {
                    this.RankField = value;
                    this.RaisePropertyChanged("Rank");
                }
            }
        }
        [DataMember(IsRequired = true)]
        public System.Nullable<float> RankCriteria
        {
            get
            {
                return this.RankCriteriaField;
            }
            set
            {
                // float Equals treats NaN as equal to NaN, so assigning NaN twice notifies only
                // once, even though NaN == NaN is false.
                if ((this.RankCriteriaField.Equals(value) != true))
                {
                    this.RankCriteriaField = value;
                    this.RaisePropertyChanged("RankCriteria");
                }
            }
        }
        [DataMember(IsRequired = true)]
        public string RawStats
        {
            get
            {
                return this.RawStatsField;
            }
            set
            {
                if ((object.ReferenceEquals(this.RawStatsField, value) != true))
                {
                    this.RawStatsField = value;
                    this.RaisePropertyChanged("RawStats");
                }
            }
        }
        [DataMember(IsRequired = true)]
        public string RawStatsHeader
        {
            get
            {
                return this.RawStatsHeaderField;
            }
            set
            {
                if ((object.ReferenceEquals(this.RawStatsHeaderField, value) != true))
                {
                    this.RawStatsHeaderField = value;
                    this.RaisePropertyChanged("RawStatsHeader");
                }
            }
        }
        [DataMember(IsRequired = true)]
        public System.Nullable<System.UInt32> Season
        {
            get
            {
                return this.SeasonField;
            }
            set
            {
                if ((this.SeasonField.Equals(value) != true))
                {
                    this.SeasonField = value;
                    this.RaisePropertyChanged("Season");
                }
            }
        }
        [DataMember(IsRequired = true)]
        public System.Nullable<SqlStatGroup> StatGroup
        {
            get
            {
                return this.StatGroupField;
            }
            set
            {
                if ((this.StatGroupField.Equals(value) != true))
                {
                    this.StatGroupField = value;
                    this.RaisePropertyChanged("StatGroup");
                }
            }
        }

        [DataMember(IsRequired = true)]
        public System.Nullable<TypeMatch> TypeMatch
        {
            get
            {
                return this.TypeMatchField;
            }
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
        #region Methods

        /// <summary>
        /// Splits RawStats anew on each call and returns a fresh list, or null when RawStats is
        /// null. StatValues gives the same split but cached.
        /// </summary>
        public List<String> GetStats()
        {
            return StatHelper.ConvertFromRaw(this.RawStats);
        }

        public List<String> GetHeader()
        {
            return StatHelper.ConvertFromRaw(this.RawStatsHeader);
        }

        /// <summary>
        /// Static pass-throughs to StatHelper: ConvertToRaw joins with '|' and ConvertFromRaw
        /// splits on it.
        /// </summary>
        public static string ConvertToRaw(List<string> Stats)
        {
            return StatHelper.ConvertToRaw(Stats);
        }

        public static List<string> ConvertFromRaw(string raw)
        {
            return StatHelper.ConvertFromRaw(raw);
        }

        /// <summary>
        /// Sets every property declared here to null through its setter, so each one that held a
        /// value raises a change notification. IdPlayer and IdTeam are cleared too, and members
        /// inherited from SqlObject are left as they were. Virtual, so subclasses can clear their
        /// own additions.
        /// </summary>
        public virtual void ClearAllExceptId()
        {
            IdPlayer = null;
            StatGroup = null;
            Rank = null;
            RawStats = null;
            RankCriteria = null;
            RawStatsHeader = null;
            PlayerProfile = null;
            Season = null;
            League = null;
            IdTeam = null;
            TypeMatch = null;
        }

         
        #endregion



        #region  Precalcul

        /// <summary>
        /// Caches for the parsed lists, where null means not yet built. Once built they are kept,
        /// and later assignments to RawStats or RawStatsHeader do not reset them.
        /// </summary>
        List<String> _StatHeader = null;
        List<String> _StatValues = null;

        /// <summary>
        /// Parses RawStatsHeader on first read and returns the same list instance afterwards. If
        /// RawStatsHeader is null, ConvertFromRaw returns null, and the check runs again on the
        /// next read.
        /// </summary>
        public List<String> StatHeader
        {
            get
            {
                if(_StatHeader == null)
                    _StatHeader = StatHelper.ConvertFromRaw(RawStatsHeader);
                return _StatHeader;
            }
        }

        public List<String> StatValues
        {
            get
            {
                if (_StatValues == null)
                    _StatValues = StatHelper.ConvertFromRaw(RawStats);
                return _StatValues;
            }
        }

        /// <summary>
        /// Reads StatGroup.Value, so StatGroup must be set; with StatGroup null, the Nullable Value
        /// getter throws InvalidOperationException.
        /// </summary>
        public String StatGroupFormated
        {
            get{ return StatGroup.Value.ToString(); }
        }

        /// <summary>
        /// The enum's integer value, usable as a sort key, with the same requirement that StatGroup
        /// be set.
        /// </summary>
        public int StatSort
        {
            get { return (int)StatGroup.Value; }
        }


        /// <summary>
        /// Built once on first read and then reused, like the lists it is made from.
        /// </summary>
        ObservableCollection<PropertieDescriptor> _Stats = null;
        public ObservableCollection<PropertieDescriptor> Stats
        {
            get
            {
                if (_Stats == null)
                {
                    ObservableCollection<PropertieDescriptor> stats = new ObservableCollection<PropertieDescriptor>();
                    // Pairs header and value by position only when the counts match. Headers
                    // "Att|Yds" with values "12|85" give descriptors (Att, 12) and (Yds, 85); any
                    // mismatch leaves the collection empty, and that empty result is cached too.
                    if (StatHeader.Count == StatValues.Count)
                    {
                        for (int i = 0; i < StatHeader.Count; i++)
                        {
                            stats.Add(new PropertieDescriptor(StatHeader[i], StatValues[i]));
                        }
                    }
                    _Stats = stats;
                }
                return _Stats;
            }
        }


        #endregion

    }
}
