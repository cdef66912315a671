/*
 * View model for one injury action. Setting its localized name or enabled flag raises a change
 * notification through the DataView base, while the time-off duration raises none.
 */
using System.Windows;
using System.Windows.Controls;
using Server.Sql;
using Client.Utils;

namespace Client
{
    public class InjuryActionView : DataView.DataView
    {
        private LocalizedString _actionName;
        private bool _isEnabled;

        /// <summary>
        /// Auto-property with no notification, so bindings won't refresh if it changes after they
        /// read it.
        /// </summary>
        public float TimeOffDuration { get; set; }

        public LocalizedString ActionName
        {
            get { return _actionName; }
            set
            {
                _actionName = value;
                RaisePropertyChanged("ActionName");
            }
        }

        public bool IsEnabled
        {
            get { return _isEnabled; }
            set 
            {
                _isEnabled = value;
                RaisePropertyChanged("IsEnabled");
            }
        }
    }
}
