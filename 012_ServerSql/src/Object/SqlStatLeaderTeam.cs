/*
 * Holds one team's standing in a leader ranking: team identity, league, season, match type, leader
 * category, rank and total. Each public property wraps a private backing field and calls
 * RaisePropertyChanged with its own name only when the new value differs, so assigning the same
 * value again raises nothing. Profile and StatResume are read-only text built from the stored
 * properties and raise no notification of their own.
 */
using System.Runtime.Serialization;

namespace Server.Sql.Object {
    /// <summary>Team with the best notation for a key, key is position or off/def</summary>
    [System.Serializable]
    public class SqlStatLeaderTeam : SqlObject {
        #region Attribute

        /// <summary>
        /// Within this class the backing fields are written only through the matching setters,
        /// which keeps every change paired with its notification.
        /// </summary>
        private ulong IdTeamField;

        private System.Nullable<TypeLeague> LeagueField;

        private System.Nullable<ushort> RankField;

        private System.Nullable<ushort> SeasonField;

        private string TeamCityField;

        private string TeamNameField;

        private System.Nullable<float> TotalField;

        private System.Nullable<TypeLeaderTeam> TypeLeaderTeamField;

        private System.Nullable<TypeMatch> TypeMatchField;

        #endregion

        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public ulong IdTeam
        {
            get
            {
                return this.IdTeamField;
            }
            set
            {
                // Comparing with the current value avoids a notification when nothing changes; for
                // example, setting 12 twice raises IdTeam once.
                if ((this.IdTeamField.Equals(value) != true))
                {
                    this.IdTeamField = value;
                    this.RaisePropertyChanged("IdTeam");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public System.Nullable<TypeLeague> League
        {
            get
            {
                return this.LeagueField;
            }
            set
            {
                // Nullable Equals treats two nulls as equal and a null against a value as
                // different, so clearing a set League raises a notification.
                if ((this.LeagueField.Equals(value) != true))
                {
                    this.LeagueField = value;
                    this.RaisePropertyChanged("League");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public System.Nullable<ushort> Rank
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
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public System.Nullable<ushort> Season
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
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public string TeamCity
        {
            get
            {
                return this.TeamCityField;
            }
            set
            {
                // Strings are compared by reference, not by content, so assigning a different
                // string instance with the same text still raises TeamCity.
                if ((object.ReferenceEquals(this.TeamCityField, value) != true))
                {
                    this.TeamCityField = value;
                    this.RaisePropertyChanged("TeamCity");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public string TeamName
        {
            get
            {
                return this.TeamNameField;
            }
            set
            {
                // This uses the same reference test as TeamCity, so only assigning the very same
                // instance is skipped.
                if ((object.ReferenceEquals(this.TeamNameField, value) != true))
                {
                    this.TeamNameField = value;
                    this.RaisePropertyChanged("TeamName");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public System.Nullable<float> Total
        {
            get
            {
                return this.TotalField;
            }
            set
            {
                // For float, Equals reports NaN as equal to NaN, so storing NaN twice raises Total
                // only once.
                if ((this.TotalField.Equals(value) != true))
                {
                    this.TotalField = value;
                    this.RaisePropertyChanged("Total");
                }
            }
        }
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public System.Nullable<TypeLeaderTeam> TypeLeaderTeam
        {
            get
            {
                return this.TypeLeaderTeamField;
            }
            set
            {
                if ((this.TypeLeaderTeamField.Equals(value) != true))
                {
                    this.TypeLeaderTeamField = value;
                    this.RaisePropertyChanged("TypeLeaderTeam");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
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
        
        /// <summary>
        /// Joins city and name with one space; string.Format turns a null part into empty text, so
        /// a missing city gives a leading space.
        /// </summary>
        public string Profile
        {
            get
            {
                return string.Format("{0} {1}", this.TeamCity,this.TeamName);
            }
        }
        /// <summary>
        /// Adds Rank after city and name; for example, city A, name B and rank 3 give "A B 3", and
        /// a null Rank leaves a trailing space.
        /// </summary>
        public string StatResume
        {
            get
            {
                return string.Format("{0} {1} {2}", this.TeamCity, this.TeamName
                                             , this.Rank);
            }
        }
        public SqlStatLeaderTeam()
            : base() {
        }
    }
}
