/*
 * Converter that returns a bool telling whether a bound string sequence contains a target string.
 * The target can be set in XAML as a property or passed as the parameter.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace GarsaVan.Page
{
    public class ListContainsConverter_svg : IValueConverter
    {
        // 允許在 XAML 直接填 TargetValue 也可
        public string TargetValue { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Unlike ListContainsConverter, any IEnumerable<string> is accepted and the result is
            // a bool, not a Visibility.
            if (value is not IEnumerable<string> list)
                return false;

            // 優先用屬性 TargetValue；沒有才看 parameter
            string target = TargetValue ?? parameter?.ToString();

            // For example, with TargetValue "a" and parameter "b", only "a" is looked for.
            return list != null && target != null && list.Contains(target);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            => Binding.DoNothing;
    }
}
