/*
 * Pairs a value with a display name that raises change notifications, and defines equality for
 * enum values only: two parameters are equal when their enum values match, whatever their names.
 */
using System;

namespace Client.Utils
{
    public class DisplayParameter<T> : Abstract.AbstractNotityPropertyChanged
    {
        private string name;

        public T Value { get; private set; }

        public string Name
        {

            get { return name; }
            set
            {
                name = value;
                RaisePropertyChanged("Name");
            }
        }

        public DisplayParameter(T value, string display)
        {
            Value = value;
            Name = display;
        }

        /// <summary>
        /// Compares only Value, converted with Enum.ToObject. For a non-enum T the result is false
        /// even for the same instance, so only the reference check in == can make such parameters
        /// equal. Example: (Red, "Rouge") equals (Red, "Red").
        /// </summary>
        public bool Equals(DisplayParameter<T> other)
        {
            if (other == null)
            {
                return false;
            }
            Type t = typeof(T);
            if (!t.IsEnum)
            {
                return false;
            }
            object _self = (Enum.ToObject(t, Value));
            object _other = Enum.ToObject(t, other.Value);

            if (!_self.Equals(_other))
                return false;

            return true;
        }

        public override bool Equals(object obj)
        {
            var item = obj as DisplayParameter<T>;

            return item != null && Equals(item);
        }

        /// <summary>
        /// Two nulls give true through the reference check, and exactly one null gives false
        /// without calling Equals.
        /// </summary>
        public static bool operator ==(DisplayParameter<T> emp1, DisplayParameter<T> emp2)
        {
            if (ReferenceEquals(emp1, emp2))
                return true;
            if (ReferenceEquals(emp1, null))
                return false;
            if (ReferenceEquals(emp2, null))
                return false;
            return emp1.Equals(emp2);
        }

        /// <summary>
        /// Mirrors == with each outcome negated.
        /// </summary>
        public static bool operator !=(DisplayParameter<T> emp1, DisplayParameter<T> emp2)
        {
            if (ReferenceEquals(emp1, emp2))
                return false;
            if (ReferenceEquals(emp1, null))
                return true;
            if (ReferenceEquals(emp2, null))
                return true;
            return !emp1.Equals(emp2);
        }

        public override int GetHashCode()
        {
            return name.GetHashCode() ^ Value.GetHashCode();
        }
    }
}
