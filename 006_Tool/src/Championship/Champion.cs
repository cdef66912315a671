/*
 * Holds one team's championship result (its id, team and city names, and its NbVictory, NbNeutral
 * and NbDefeat counts) as a serializable object. Each setter stores a new value only when it
 * differs from the current one, and then raises PropertyChanged with the property's name.
 */
using System;
using System.Runtime.Serialization;

namespace Tool.Championship
{
    [Serializable]
    public class Champion
    { 
        string CityNameField;
        ulong IdTeamField;
        int NbDefeatField;
        int NbNeutralField;
        int NbVictoryField;
        string TeamNameField;
    
        [DataMemberAttribute(IsRequired=true)]
        public string CityName {
            get {
                return this.CityNameField;
            }
            set {
                // Strings are compared by reference, so assigning an equal but separate string
                // instance still stores it and raises PropertyChanged.
                if ((object.ReferenceEquals(this.CityNameField, value) != true)) {
                    this.CityNameField = value;
                    this.RaisePropertyChanged("CityName");
                }
            }
        }
        [DataMemberAttribute(IsRequired=true)]
        public ulong IdTeam {
            get {
                return this.IdTeamField;
            }
            set {
                // Numeric properties compare by value with Equals, so assigning the same number
                // again raises no event.
                if ((this.IdTeamField.Equals(value) != true)) {
                    this.IdTeamField = value;
                    this.RaisePropertyChanged("IdTeam");
                }
            }
        }

        [DataMemberAttribute(IsRequired=true)]
        public int NbDefeat {
            get {
                return this.NbDefeatField;
            }
            set {
                if ((this.NbDefeatField.Equals(value) != true)) {
                    this.NbDefeatField = value;
                    this.RaisePropertyChanged("NbDefeat");
                }
            }
        }
        [DataMemberAttribute(IsRequired=true)]
        public int NbNeutral {
            get {
                return this.NbNeutralField;
            }
            set {
                if ((this.NbNeutralField.Equals(value) != true)) {
                    this.NbNeutralField = value;
                    this.RaisePropertyChanged("NbNeutral");
                }
            }
        }
        [DataMemberAttribute(IsRequired=true)]
        public int NbVictory {
            get {
                return this.NbVictoryField;
            }
            set {
                if ((this.NbVictoryField.Equals(value) != true)) {
                    this.NbVictoryField = value;
                    this.RaisePropertyChanged("NbVictory");
                }
            }
        }
        [DataMemberAttribute(IsRequired=true)]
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
        
        /// <summary>
        /// Subscribers receive the property name passed by each setter, such as "NbVictory".
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Every setter calls this after storing its new value, so handlers read the updated
        /// property.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            // The handler is copied to a local first, so a handler removed between the null check
            // and the call cannot cause a null invocation.
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
