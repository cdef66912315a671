using System;

using LocalizationLib;
using Client.Utils.Abstract;

namespace Client.Utils
{
    public class LocalizedString : AbstractNotityPropertyChanged
    {

        // name of the string and the associated key in the file
        private string _id = string.Empty;
        /// <summary>
        /// Assigning the key raises a change for LocalizedValue, since that is what bindings show.
        /// </summary>
        public string ID
        {
            get { return _id; }
            set
            {
                _id = value;
                SetField<string>(ref _id, value, "LocalizedValue");
            }
        }

        private bool _IDOnly;

        /// <summary>
        /// get the string localized
        /// </summary>
        public virtual string LocalizedValue
        {
            get
            {
                // Until localization is initialized, or in id-only mode, the raw key is shown.
                if (_IDOnly || !Localization.IsInitialized)
                    return ID;
                return Localization.FormatString(ID);
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="id">ID</param>
        /// <param name="IDOnly">if the localized string is built with the ID only</param>
        public LocalizedString(string id, bool IDOnly = false)
        {
            ID = id;
            _IDOnly = IDOnly;
            // Every instance subscribes to language changes through a weak reference, so the
            // event does not keep it alive.
            Localization.LanguageChange += new Localization.LanguageChangeEventHandler(new WeakLanguageChangeHandler(this).Handle);
        }

        /// <summary>
        /// Convert to string
        /// </summary>
        /// <returns>The string localized</returns>
        public override string ToString()
        {
            return LocalizedValue;
        }

        /// <summary>
        /// To call on a language change
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void LanguageChange(object sender, Localization.LanguageChangeEventArgs e)
        {
            // Only a change notice is raised; the text is looked up again on the next read.
            RaisePropertyChanged("LocalizedValue");
        }

        private sealed class WeakLanguageChangeHandler
        {
            private readonly WeakReference _target;

            public WeakLanguageChangeHandler(LocalizedString target)
            {
                _target = new WeakReference(target);
            }

            public void Handle(object sender, Localization.LanguageChangeEventArgs e)
            {
                LocalizedString target = _target.Target as LocalizedString;
                if (target == null)
                {
                    Localization.LanguageChange -= new Localization.LanguageChangeEventHandler(Handle);
                    return;
                }
                target.LanguageChange(sender, e);
            }
        }
    }
}
