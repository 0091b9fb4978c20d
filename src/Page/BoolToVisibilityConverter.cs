/*
 * Binding converter that maps a bool to Visible or Collapsed. The parameter "Invert" flips the
 * result, and it flips the reverse mapping the same way.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace GarsaVan.Page
{
    public class BoolToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Convert bool to Visibility
            bool isVisible = value is bool boolValue && boolValue;
            if (parameter?.ToString() == "Invert")
            {
                isVisible = !isVisible; // Invert visibility
            }
            return isVisible ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Convert Visibility back to bool (optional)
            if (value is Visibility visibility)
            {
                // Hidden and Collapsed both read back as false before any inversion.
                bool isVisible = visibility == Visibility.Visible;
                return parameter?.ToString() == "Invert" ? !isVisible : isVisible;
            }
            return false;
        }
    }
}
