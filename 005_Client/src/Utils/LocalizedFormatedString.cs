/*
 * Fills the placeholders of a localized string from property values of watched objects. The
 * constructors read each named property by reflection into Variable. Variable's setter copies the
 * values into a per-instance map keyed by variable ID, and LocalizedValue formats the string ID
 * with that map. When a watched object reports a change to one of the named properties, the
 * matching placeholders are reread, the map is refreshed and a LocalizedValue change is raised.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LocalizationLib;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Client.Utils
{
    public class LocalizedFormatedString : LocalizedString
    {
        string[] _variableID;
        public string[] VariableID
        {
            get { return _variableID; }
            set
            {
                _variableID = value;
            }
        }

        string[] _variable;
        public string[] Variable
        {
            get { return _variable; }
            set 
            {
                _variable = value;
                //Update shared variable
                for (int i = 0; i < VariableID.Length; ++i)
                {
                    // IDs and values are paired by index, so the new array needs at least as many
                    // entries as VariableID, and VariableID must already be set.
                    if (_stringVariables == null)
                    {
                        Localization.SetStringVariable(VariableID[i], _variable[i]);
                    }
                    else if (_stringVariables.ContainsKey(VariableID[i]))
                    {
                        _stringVariables[VariableID[i]] = _variable[i];
                    }
                    else
                    {
                        _stringVariables.Add(VariableID[i], _variable[i]);
                    }
                }
                SetField<string[]>(ref _variable, value, "LocalizedValue"); 
            }
        }

        public override string LocalizedValue
        {
            get
            {
                // Until localization is ready, the raw ID stands in for the formatted text.
                if (!Localization.IsInitialized)
                    return ID;

                return Localization.FormatString(ID, _stringVariables);
            }
        }

        public LocalizedFormatedString(string id, string variableID,
            System.ComponentModel.INotifyPropertyChanged objectToWatch, string propertieName)
            : this(id, new string[] { variableID }, objectToWatch, new string[] { propertieName })
        {
        }

        string[] _propertieName;
        System.Collections.Generic.List<string> _propertieNames;
        System.ComponentModel.INotifyPropertyChanged[] _objectsToWatch;

        public LocalizedFormatedString(string id, string[] variablesID,
            System.ComponentModel.INotifyPropertyChanged objectToWatch,
            params string[] propertiesName)
            : this(id, variablesID, new System.ComponentModel.INotifyPropertyChanged[] { objectToWatch }, propertiesName)
        {

        }

        /// <summary>
        /// Created by the field initializer, so it exists before any constructor body or setter
        /// runs.
        /// </summary>
        System.Collections.Generic.Dictionary<string, string> _stringVariables = new Dictionary<string, string>();
        public LocalizedFormatedString(string id, string[] variableIDs,
            System.ComponentModel.INotifyPropertyChanged[] objectsToWatch,
            string[] propertieNames)
            : base(id, false)
        {
            // Objects may number zero (placeholders start empty and nothing is watched), one
            // (shared by every placeholder) or one per placeholder; two IDs, two property names
            // and three objects throw.
            if (propertieNames.Length != variableIDs.Length
                || (objectsToWatch.Length != 0 && objectsToWatch.Length != 1 && objectsToWatch.Length != variableIDs.Length))
                throw new ArgumentException("variableID and propertiesName should have the same size");

            // A shared object is subscribed only once, so one change event runs the handler once.
            if (objectsToWatch.Length == 1)
            {
                objectsToWatch[0].PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(ObjectToWatch_PropertyChanged);
            }

            // VariableID and _propertieName must be set before the loop and the Variable
            // assignment below, which read them by index.
            VariableID = variableIDs;
            _propertieName = propertieNames;
            _objectsToWatch = objectsToWatch;

            _propertieNames = new System.Collections.Generic.List<string>();
            _propertieNames.AddRange(_propertieName);

            string[] values = new string[variableIDs.Length];

            for (int i = 0; i < variableIDs.Length; ++i)
            {
                if (objectsToWatch.Length > 1)
                {
                    //Subscribe to event only if requested
                    objectsToWatch[i].PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(ObjectToWatch_PropertyChanged);
                }
                // With one object every index reads from element 0; with several, index i reads
                // object i, so IDs {home, away} with objects {teamA, teamB} take teamA's and
                // teamB's values.
                values[i] = (objectsToWatch.Length == 0) ? string.Empty : GetConvertPropertieValue(objectsToWatch[(objectsToWatch.Length == 1) ? 0 : i], i);
            }

            Variable = values;
        }

        void ObjectToWatch_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Every placeholder bound to the changed property of the sending object is refreshed.
            if (_propertieNames.Contains(e.PropertyName))
            {

                // Writes go into the array returned by the getter and bypass the Variable setter,
                // which is why the map is updated by hand below.
                for (int index = 0; index < _propertieName.Length; ++index)
                {
                    // With a shared object every index bound to this property is refreshed;
                    // otherwise only the index whose object is the sender, so a change on teamB
                    // leaves teamA's placeholder alone.
                    if (_propertieName[index] == e.PropertyName
                        && (_objectsToWatch.Length == 1 || object.ReferenceEquals(_objectsToWatch[index], sender)))
                        Variable[index] = GetConvertPropertieValue(sender, index);
                }
                //Update shared variable
                for (int i = 0; i < VariableID.Length; ++i)
                {
                    if (_stringVariables == null)
                    {
                        Localization.SetStringVariable(VariableID[i], _variable[i]);
                    }
                    else if (_stringVariables.ContainsKey(VariableID[i]))
                    {
                        _stringVariables[VariableID[i]] = _variable[i];
                    }
                    else
                    {
                        _stringVariables.Add(VariableID[i], _variable[i]);
                    }
                }

                // Raised after the map holds the new values, so a listener that rereads
                // LocalizedValue gets the refreshed text.
                RaisePropertyChanged("LocalizedValue");
            }
        }

        string GetConvertPropertieValue(object sender, int index)
        {
            Type senderType = sender.GetType();
            // Looks the property up on the sender's runtime type by name; a null value becomes an
            // empty string, anything else its ToString text.
            object value = senderType.InvokeMember(_propertieName[index], System.Reflection.BindingFlags.GetProperty, null, sender, null);
            if (value != null)
                return value.ToString();

            return string.Empty;
        }
    }
}
