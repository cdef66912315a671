using System.Collections.Generic;
using System.ComponentModel;

namespace Client.Utils.Abstract
{
    /// <summary>
    /// Base of the bindable view objects: raises PropertyChanged for a property by name.
    /// </summary>
    public abstract class AbstractNotityPropertyChanged : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler propertyChanged = PropertyChanged;
            if (propertyChanged != null)
                propertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Stores the value and raises the change for propertyName; returns false, raising
        /// nothing, when the field already holds that value.
        /// </summary>
        protected bool SetField<T>(ref T field, T value, string propertyName)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
                return false;
            field = value;
            RaisePropertyChanged(propertyName);
            return true;
        }
    }
}
