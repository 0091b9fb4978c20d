/*
 * Converter that ties an enum property to a set of radio-style toggles. Each toggle passes one
 * member name as its parameter. A toggle is on when the value's text matches that name.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace GarsaVan.Page
{
    public class EnumToBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value?.ToString() == parameter?.ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only a toggle that turns on writes its member back. A toggle that turns off returns
            // DoNothing, so the enum keeps the value just set by the other toggle.
            if ((bool)value)
            {
                return Enum.Parse(targetType, parameter.ToString());
            }
            return Binding.DoNothing;
        }
    }
}
