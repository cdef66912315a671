/*
 * Holds a player's id, player type, team id and number as nullable values. Each setter raises a
 * property-changed notification only when it receives a value different from the current one.
 * JobString turns the type and number into display text.
 */
using System;
using System.Runtime.Serialization;

namespace Server.Sql.Object
{
    [Serializable]
    public class SqlInfoPlayerOrder : SqlObject
    {

        private ulong? IdPlayerField;

        private uint? IdPlayerTypeField;

        private UInt64? IdTeamField;

        private int? NumberField;

        [DataMember(IsRequired = true)]
        public ulong? IdPlayer
        {
            get
            {
                return this.IdPlayerField;
            }
            set
            {
                // Nullable Equals compares values, so assigning the same id again, or null over
                // null, raises no notification. The other three setters follow the same rule.
                if ((this.IdPlayerField.Equals(value) == false))
                {
                    this.IdPlayerField = value;
                    this.RaisePropertyChanged("IdPlayer");
                }
            }
        }


        [DataMember(IsRequired = true)]
        public uint? IdPlayerType
        {
            get
            {
                return this.IdPlayerTypeField;
            }
            set
            {
                if ((this.IdPlayerTypeField.Equals(value) == false))
                {
                    this.IdPlayerTypeField = value;
                    this.RaisePropertyChanged("IdPlayerType");
                }
            }
        }

        [DataMember(IsRequired = true)]
        public ulong? IdTeam
        {
            get
            {
                return this.IdTeamField;
            }
            set
            {
                if ((this.IdTeamField.Equals(value) == false))
                {
                    this.IdTeamField = value;
                    this.RaisePropertyChanged("IdTeam");
                }
            }
        }

        [DataMember(IsRequired = true)]
        public int? Number
        {
            get
            {
                return this.NumberField;
            }
            set
            {
                if ((this.NumberField.Equals(value) == false))
                {
                    this.NumberField = value;
                    this.RaisePropertyChanged("Number");
                }
            }
        }

        public String JobString
        {
            get
            {
                // Type 0 reads as "Practice". Any other type shows the Player_Type name, a space
                // and the number; for example, number 7 gives the type name followed by " 7". A
                // null Number leaves the name with a trailing space.
                if (IdPlayerType == 0 && IdPlayerType != null)
                    return "Practice";
                return ((Player_Type)IdPlayerType.Value).ToString() + " " + Number;
            }
        }

    }
}
