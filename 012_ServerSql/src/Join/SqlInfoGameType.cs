/*
 * Describes a game type: its name, a localized form of that name built on first read, and its
 * formations keyed by ulong in DicFormation.
 */
using System.Collections.Generic;
using Server.Sql.Object;

namespace Server.Sql.Join
{
    public class SqlInfoGameType : SqlObject
    {
        private Dictionary<ulong,SqlInfoFormation> DicFormationField;
        private string NameField;
        private global::Sql.LocalizedString _LocalizedName;

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public Dictionary<ulong, SqlInfoFormation> DicFormation
        {
            get
            {
                return DicFormationField;
            }
            set
            {
                // Only a different dictionary instance triggers the notification; adding or
                // removing entries in the current one raises nothing here.
                if ((object.ReferenceEquals(DicFormationField, value) != true))
                {
                    DicFormationField = value;
                    this.RaisePropertyChanged("DicFormation");
                }
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string Name
        {
            get
            {
                return NameField;
            }
            set
            {
                if ((object.ReferenceEquals(NameField, value) != true))
                {
                    NameField = value;
                    this.RaisePropertyChanged("Name");
                }
            }
        }

        /// <summary>
        /// Unlike DicFormation and Name, this property carries no DataMember attribute.
        /// </summary>
        public global::Sql.LocalizedString LocalizedName
        {
            get
            {
                // Built from Name on the first read and then cached, so a later change to Name
                // does not reach the cached value.
                if (_LocalizedName == null)
                {
                    _LocalizedName = new global::Sql.LocalizedString(this.Name);
                }
                return _LocalizedName;
            }
            set
            {
                // No equality check here, so every assignment notifies; assigning null makes the
                // next read rebuild it from the current Name.
                _LocalizedName = value;
                this.RaisePropertyChanged("LocalizedName");
            }
        }
    }
}
