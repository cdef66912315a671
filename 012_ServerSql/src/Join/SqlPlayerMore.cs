/*
 * Holds the team names, cities and colour that SqlJoinPlayerMore reads for a player, as properties
 * marked for data-contract serialization. Each setter stores the new value and calls
 * RaisePropertyChanged with the property's name, but only when the value differs from the stored
 * one, so assigning the same value twice raises once. Until set, the strings are null and
 * ColorPrimary is 0. SqlJoinPlayerMore always replaces null columns with empty strings or 0.
 */
using System;
using System.Data.Common;
using System.Runtime.Serialization;
using Server.Sql.Object;

namespace Server.Sql.Join
{
    public sealed class SqlPlayerMore: SqlObject
    {
        /// <summary>
        /// ColorPrimary is compared by value with Equals, so writing 0 over the default 0 raises
        /// nothing.
        /// </summary>
        [DataMember]
        public uint ColorPrimary {
            get {
                return this.ColorPrimaryField;
            }
            set {
                // The field is updated before the notification, so listeners read the new value.
                if ((this.ColorPrimaryField.Equals(value) != true)) {
                    this.ColorPrimaryField = value;
                    this.RaisePropertyChanged("ColorPrimary");
                }
            }
        }

        [DataMember]
        public string TeamCity {
            get {
                return this.TeamCityField;
            }
            set {
                // Strings are compared by reference, not by content. Assigning an equal string
                // held in another instance still raises TeamCity, while assigning the same
                // instance again does not.
                if ((object.ReferenceEquals(this.TeamCityField, value) != true)) {
                    this.TeamCityField = value;
                    this.RaisePropertyChanged("TeamCity");
                }
            }
        }

        /// <summary>
        /// The same reference test applies to every string property below.
        /// </summary>
        [DataMember]
        public string TeamHighSchoolCity {
            get {
                return this.TeamHighSchoolCityField;
            }
            set {
                if ((object.ReferenceEquals(this.TeamHighSchoolCityField, value) != true)) {
                    this.TeamHighSchoolCityField = value;
                    this.RaisePropertyChanged("TeamHighSchoolCity");
                }
            }
        }

        [DataMember]
        public string TeamHighSchoolName {
            get {
                return this.TeamHighSchoolNameField;
            }
            set {
                if ((object.ReferenceEquals(this.TeamHighSchoolNameField, value) != true)) {
                    this.TeamHighSchoolNameField = value;
                    this.RaisePropertyChanged("TeamHighSchoolName");
                }
            }
        }

        /// <summary>
        /// TeamName and TeamCity come from the player's current team join in SqlJoinPlayerMore,
        /// which leaves them empty when that team is missing.
        /// </summary>
        [DataMember]
        public string TeamName {
            get {
                return this.TeamNameField;
            }
            set {
                if ((object.ReferenceEquals(this.TeamNameField, value) != true)) {
                    this.TeamNameField = value;
                    this.RaisePropertyChanged("TeamName");
                }
            }
        }

        [DataMember]
        public string TeamPreviousCity {
            get {
                return this.TeamPreviousCityField;
            }
            set {
                if ((object.ReferenceEquals(this.TeamPreviousCityField, value) != true)) {
                    this.TeamPreviousCityField = value;
                    this.RaisePropertyChanged("TeamPreviousCity");
                }
            }
        }

        [DataMember]
        public string TeamPreviousName {
            get {
                return this.TeamPreviousNameField;
            }
            set {
                if ((object.ReferenceEquals(this.TeamPreviousNameField, value) != true)) {
                    this.TeamPreviousNameField = value;
                    this.RaisePropertyChanged("TeamPreviousName");
                }
            }
        }

        /// <summary>
        /// The university, high school and previous team values come from three separately aliased
        /// TableTeam joins.
        /// </summary>
        [DataMember]
        public string TeamUniversityCity {
            get {
                return this.TeamUniversityCityField;
            }
            set {
                if ((object.ReferenceEquals(this.TeamUniversityCityField, value) != true)) {
                    this.TeamUniversityCityField = value;
                    this.RaisePropertyChanged("TeamUniversityCity");
                }
            }
        }

        [DataMember]
        public string TeamUniversityName {
            get {
                return this.TeamUniversityNameField;
            }
            set {
                if ((object.ReferenceEquals(this.TeamUniversityNameField, value) != true)) {
                    this.TeamUniversityNameField = value;
                    this.RaisePropertyChanged("TeamUniversityName");
                }
            }
        }

        /// <summary>
        /// These are the backing fields for the properties above. Setting them directly skips the
        /// change notification.
        /// </summary>
        private uint ColorPrimaryField;
        private string TeamCityField;
        private string TeamHighSchoolCityField;
        private string TeamHighSchoolNameField;
        private string TeamNameField;
        private string TeamPreviousCityField;
        private string TeamPreviousNameField;
        private string TeamUniversityCityField;
        private string TeamUniversityNameField;
    }
}
