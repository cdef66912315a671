/*
 * Binding converter that wraps enum values in ParameterLocalized and unwraps them back to the
 * stored value.
 */
using System;
using System.Windows.Data;
using System.Globalization;

namespace Client.Utils
{
    public class ParameterLocalizedConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null source gives a null target, with no type checks.
            if (value == null) 
            {
                return  null;    
            }
            Type type = value.GetType();
            if (type == null) 
            {
                throw new ArgumentException("Cannot load the type: " + type.ToString());
            }
            // Any non-enum value throws instead of being wrapped.
            if (!type.IsEnum)
            {
                throw new ArgumentException(type.ToString() + "is not a Enum type ");
            }
            return new ParameterLocalized(value);
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null coming back gives the zero value of an enum target type, or null for any other
            // target.
            if (value == null)
            {
                if (targetType.IsEnum)
                {
                    return Enum.ToObject(targetType,0);
                }
                else 
                {
                    return null;
                }
               
                
            }
            // Exact type match is required, so subclasses of ParameterLocalized are rejected.
            if (value.GetType() != typeof(ParameterLocalized))
            {
                throw new ArgumentException("ParameterLocalizedConverterr can only convert value to an ParameterLocalized Type.");
            }
            ParameterLocalized pl = (ParameterLocalized)value;
            return  pl.Value;
        }
    }

}
