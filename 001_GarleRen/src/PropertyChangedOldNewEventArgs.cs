/*
 * Extends the standard property-change notification so that handlers receive the values from
 * before and after the change, along with the property name.
 */
using Newtonsoft.Json;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace GarleRen
{
    public class PropertyChangedOldNewEventArgs : PropertyChangedEventArgs
    {
        public PropertyChangedOldNewEventArgs(String propertyName, Object oldValue, Object newValue) : base(propertyName)
        {
            OldValue = oldValue;
            NewValue = newValue;
        }
        public Object OldValue { get; set; }
        public Object NewValue { get; set; }
    }
}
