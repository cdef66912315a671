/*
 * Keeps SQL objects in memory, keyed by their Id. The abstract SqlDictionary holds a status value
 * and a property-change event. SqlDictionary<T> stores each object both in the Data dictionary and
 * in DataList. Add and Remove keep the two in step, first rebuilding DataList from Data when it is
 * null. Table classes return typed subclasses through GetDictionary.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Server.Sql.Table;
using Server.Sql.Filter;
using Server.Tool;

namespace Server.Sql.Object
{
    [global::System.SerializableAttribute()]
    public abstract class SqlDictionary
    {
        private StatusInfo StatusInfoValueField;

        /// <summary>
        /// The event's backing field is excluded from binary serialization, so subscribers are not
        /// carried along with the data.
        /// </summary>
        [field: global::System.NonSerializedAttribute()]
        public event PropertyChangedEventHandler PropertyChanged;

        [global::System.Runtime.Serialization.DataMemberAttribute(IsRequired = true)]
        public Server.Tool.StatusInfo StatusInfoValue
        {
            get
            {
                return this.StatusInfoValueField;
            }
            set
            {
                if ((object.ReferenceEquals(this.StatusInfoValueField, value) != true))
                {
                    this.StatusInfoValueField = value;
                    this.RaisePropertyChanged("StatusInfoValue");
                }
            }
        }

        protected void RaisePropertyChanged(string propertyName)
        {
            // Copying the delegate first means an unsubscribe on another thread between the null
            // check and the call cannot leave a null to invoke.
            PropertyChangedEventHandler propertyChangedEvent = this.PropertyChanged;
            if ((propertyChangedEvent != null))
            {
                propertyChangedEvent(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public SqlDictionary() => this.StatusInfoValue = new Server.Tool.StatusInfo();

        public abstract void Add(SqlObject sqlObject);

        public abstract void Remove(SqlObject sqlObject);
    }

    [global::System.SerializableAttribute()]
    public class SqlDictionary<T> : SqlDictionary where T : SqlObject
    {
        private global::System.Collections.Generic.Dictionary<UInt64, T> DataField;

        /// <summary>
        /// NonSerialized, so binary deserialization does not restore this list; it is rebuilt
        /// from Data on the next Add or Remove.
        /// </summary>
        [global::System.NonSerializedAttribute()]
        public global::System.Collections.Generic.List<T> DataList;

        [global::System.Runtime.Serialization.DataMemberAttribute(IsRequired = true)]
        public global::System.Collections.Generic.Dictionary<UInt64, T> Data
        {
            get
            {
                return this.DataField;
            }
            set
            {
                // Assigning a new dictionary does not refresh DataList, which follows Data only
                // through Add and Remove.
                if ((object.ReferenceEquals(this.DataField, value) != true))
                {
                    this.DataField = value;
                    this.RaisePropertyChanged("Data");
                }
            }
        }

        public SqlDictionary()
        {
            this.Data = new global::System.Collections.Generic.Dictionary<UInt64, T>();
            this.DataList = new global::System.Collections.Generic.List<T>();
        }

        private void EnsureDataList()
        {
            if (this.DataList == null)
            {
                // The rebuilt list takes the dictionary's enumeration order, not the order in
                // which objects were first added.
                this.DataList = new global::System.Collections.Generic.List<T>(this.Data.Values);
            }
        }

        public override void Add(SqlObject sqlObject)
        {
            EnsureDataList();
            // An object whose Id is already present is ignored, so the first object added for an
            // Id stays in both collections.
            if (!Data.ContainsKey(sqlObject.Id))
            {
                Data.Add(sqlObject.Id, sqlObject as T);
                DataList.Add(sqlObject as T);
            }
        }

        public override void Remove(SqlObject sqlObject)
        {
            EnsureDataList();
            // Data drops the entry by Id, while DataList drops the matching entry through
            // List.Remove; removing an Id that is absent leaves Data unchanged.
            Data.Remove(sqlObject.Id);
            DataList.Remove(sqlObject as T);
        }
    }
}
