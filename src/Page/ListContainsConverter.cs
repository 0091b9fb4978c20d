/*
 * Converter that returns Visible when a bound List<string> contains the parameter text, and
 * Collapsed otherwise.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Collections.Generic;
using System.Globalization;


namespace GarsaVan.Page
{
    public class ListContainsConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var list = value as List<string>;
            string valueToCheck = parameter?.ToString();

            // Only a List<string> is accepted, so arrays or other string collections also give
            // Collapsed, as does a missing parameter.
            if (list == null || valueToCheck == null)
                return Visibility.Collapsed;

            return list.Contains(valueToCheck) ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }
}
