/*
 * Carries a formation's game type id and name, and serves as the value type of
 * SqlInfoGameType.DicFormation; setters store only changed values and report each by name through
 * RaisePropertyChanged.
 */
using System;
using Server.Sql.Object;

namespace Server.Sql.Join
{
    public class SqlInfoFormation : SqlObject
    {
                private UInt64 IdGameTypeField;

                private string NameField;

                [global::System.Runtime.Serialization.DataMemberAttribute()]
                public UInt64 IdGameType
                {
                    get
                    {
                        return this.IdGameTypeField;
                    }
                    set
                    {
                        // UInt64 Equals compares values, so re-assigning the current id returns
                        // without notifying.
                        if ((IdGameTypeField.Equals(value) != true))
                        {
                            this.IdGameTypeField = value;
                            this.RaisePropertyChanged("IdGameType");
                        }
                    }
                }

                [global::System.Runtime.Serialization.DataMemberAttribute()]
                public string Name
                {
                    get
                    {
                        return this.NameField;
                    }
                    set
                    {
                        // Strings are compared by reference, not content, so an equal name held in
                        // a different string instance is still stored and still notified.
                        if ((object.ReferenceEquals(this.NameField, value) != true))
                        {
                            this.NameField = value;
                            this.RaisePropertyChanged("Name");
                        }
                    }
                }
    }
}
