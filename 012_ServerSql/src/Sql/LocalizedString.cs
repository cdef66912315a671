/*
 * Wraps a localization key so its text is looked up each time LocalizedValue is read, and bindings
 * are told to refresh when the key or the language changes. Language events reach each instance
 * through a weak handler, which removes itself the first time it fires after its target has been
 * collected. LocalizedFormatedString adds named variables whose text it reads by reflection from
 * properties of watched objects. It reads them again whenever those objects raise PropertyChanged
 * for one of the properties.
 */
using System.ComponentModel;

namespace Sql
{
    public class LocalizedString : Client.Utils.Abstract.AbstractNotityPropertyChanged
    {
        private string _id = string.Empty;

        public string ID
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
                // Only LocalizedValue is announced, since that property shows the text; a binding
                // on ID itself gets no notice.
                RaisePropertyChanged("LocalizedValue");
            }
        }

        public virtual string LocalizedValue
        {
            get
            {
                // Before localization is initialized, the raw key is shown instead of formatted
                // text.
                if (!LocalizationLib.Localization.IsInitialized)
                {
                    return ID;
                }
                return LocalizationLib.Localization.FormatString(ID);
            }
        }

        public LocalizedString(string id)
        {
            ID = id;
            // Every instance subscribes to language changes through a weak reference, so the
            // static event does not keep it alive.
            LocalizationLib.Localization.LanguageChange += new LocalizationLib.Localization.LanguageChangeEventHandler(new WeakLanguageChangeHandler(this).Handle);
        }

        public override string ToString()
        {
            return LocalizedValue;
        }

        /// <summary>
        /// Called only through the weak handler, this tells bindings that the text may read
        /// differently in the new language.
        /// </summary>
        private void LanguageChange(object sender, LocalizationLib.Localization.LanguageChangeEventArgs e)
        {
            RaisePropertyChanged("LocalizedValue");
        }

        private sealed class WeakLanguageChangeHandler
        {
            private readonly System.WeakReference _target;

            public WeakLanguageChangeHandler(LocalizedString target)
            {
                _target = new System.WeakReference(target);
            }

            public void Handle(object sender, LocalizationLib.Localization.LanguageChangeEventArgs e)
            {
                LocalizedString target = _target.Target as LocalizedString;
                if (target == null)
                {
                    // Removing a new delegate over this same instance and method matches the one
                    // that was added, since delegate equality compares target and method, so the
                    // dead handler is dropped and fires no more.
                    LocalizationLib.Localization.LanguageChange -= new LocalizationLib.Localization.LanguageChangeEventHandler(Handle);
                    return;
                }
                target.LanguageChange(sender, e);
            }
        }
    }

    public class LocalizedFormatedString : LocalizedString
    {
        /// <summary>
        /// Maps each variable ID to its current text; FormatString receives this dictionary to fill
        /// in the variables.
        /// </summary>
        private System.Collections.Generic.Dictionary<string, string> _stringVariables = new System.Collections.Generic.Dictionary<string, string>();
        private string[] _variableID;

        private string[] _variable;

        /// <summary>
        /// Property names line up by index with the variable IDs; the list copy only serves the
        /// Contains check in the change handler.
        /// </summary>
        private string[] _propertieName;
        private System.Collections.Generic.List<string> _propertieNames;
        /// <summary>
        /// Holds either one object serving every variable or one object per variable, at the same
        /// index.
        /// </summary>
        private INotifyPropertyChanged[] _objectsToWatch;

        public override string LocalizedValue
        {
            get
            {
                if (!LocalizationLib.Localization.IsInitialized)
                {
                    return ID;
                }
                return LocalizationLib.Localization.FormatString(ID, _stringVariables);
            }
        }

        public string[] VariableID
        {
            get
            {
                return _variableID;
            }
            set
            {
                _variableID = value;
                RaisePropertyChanged("LocalizedValue");
            }
        }

        public string[] Variable
        {
            get
            {
                return _variable;
            }
            // Copies each value into the dictionary under the variable ID at the same index, so
            // VariableID must be set first and this array must be at least as long; for example,
            // IDs {a, b} with values {1, 2} leave a mapped to 1 and b to 2.
            set
            {
                _variable = value;
                for (int i = 0; i < VariableID.Length; i++)
                {
                    if (_stringVariables == null)
                    {
                        LocalizationLib.Localization.SetStringVariable(VariableID[i], _variable[i]);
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
                RaisePropertyChanged("LocalizedValue");
            }
        }

        public LocalizedFormatedString(string id, string[] variablesID, INotifyPropertyChanged objectToWatch, string[] propertiesName)
            : this(id, variablesID, new INotifyPropertyChanged[1] { objectToWatch }, propertiesName)
        {        }

        /// <summary>
        /// Property names must match the variable IDs in count, and the watched objects must number
        /// 0, 1 or that same count; two objects for three variables throws ArgumentException.
        /// </summary>
        public LocalizedFormatedString(string id, string[] variableIDs, INotifyPropertyChanged[] objectsToWatch, string[] propertieNames)
            : base(id)
        {
            if (propertieNames.Length != variableIDs.Length || (objectsToWatch.Length != 0 && objectsToWatch.Length != 1 && objectsToWatch.Length != variableIDs.Length))
            {
                throw new System.ArgumentException("variableID and propertiesName should have the same size");
            }

            _objectsToWatch = objectsToWatch;
            // A single object is subscribed once here; with several, each one is subscribed in the
            // loop below.
            if (objectsToWatch.Length == 1)
            {
                objectsToWatch[0].PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(ObjectToWatch_PropertyChanged);
            }

            VariableID = variableIDs;
            _propertieName = propertieNames;
            _propertieNames = new System.Collections.Generic.List<string>();
            _propertieNames.AddRange(_propertieName);

            string[] vars = new string[variableIDs.Length];

            for (int i = 0; i < variableIDs.Length; i++)
            {
                if (objectsToWatch.Length > 1)
                {
                    objectsToWatch[i].PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(ObjectToWatch_PropertyChanged);
                }
                // Each variable starts from its property's current value, read from the shared
                // object or from the object at its own index.
                vars[i] = GetConvertPropertieValue(objectsToWatch[objectsToWatch.Length == 1 ? 0 : i], i);
            }
            // Assigning Variable fills the dictionary and raises the change, so the first read
            // already has values.
            Variable = vars;
        }

        /// <summary>
        /// Every index whose property name and watched object match the change is refreshed.
        /// </summary>
        private void ObjectToWatch_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (_propertieNames.Contains(e.PropertyName))
            {
                for (int index = 0; index < _propertieName.Length; index++)
                {
                    // With a single watched object the sender is not compared, only the property
                    // name.
                    if (_propertieName[index] == e.PropertyName && (_objectsToWatch.Length == 1 || object.ReferenceEquals(_objectsToWatch[index], sender)))
                    {
                        // Variable returns the _variable array itself, so this writes into it, and
                        // the loop below then copies all values into the dictionary.
                        Variable[index] = GetConvertPropertieValue(sender, index);
                    }
                }
                for (int i = 0; i < VariableID.Length; i++)
                {
                    if (_stringVariables == null)
                    {
                        LocalizationLib.Localization.SetStringVariable(VariableID[i], _variable[i]);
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
                RaisePropertyChanged("LocalizedValue");
            }
        }

        private string GetConvertPropertieValue(object sender, int index)
        {
            System.Type type = sender.GetType();
            // Reads the named property by reflection and throws if the object has no such
            // property.
            object prop = type.InvokeMember(_propertieName[index], System.Reflection.BindingFlags.GetProperty, null, sender, null);

            // A variable whose property is null shows as empty text.
            if (prop != null)
            {
                return prop.ToString();
            }
            return string.Empty;
        }
    }
}
