/*
 * Binding converter that shows an enum value as the text of its Description attribute and falls
 * back to the member name. It is one-way, since ConvertBack leaves the source unchanged.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Data;

namespace GarsaVan.Page
{
    // Trun Enum into letter
    public class EnumDescriptionConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null) return "";

            var enumValue = value.ToString();
            // The field is found by the value's ToString text, which for an enum is the member
            // name.
            var memberInfo = value.GetType().GetField(enumValue);
            var descriptionAttribute = (DescriptionAttribute?)Attribute.GetCustomAttribute(memberInfo, typeof(DescriptionAttribute));

            // For example, a member marked [Description("Side by side")] shows "Side by side", and
            // an unmarked member shows its own name.
            return descriptionAttribute?.Description ?? enumValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }
}
