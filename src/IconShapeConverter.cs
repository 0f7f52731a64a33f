using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace MetroGraphicsPackage
{
    /// <summary>
    /// Compares an IconShapes value with the shape named by the converter parameter. It gives a
    /// Visibility (Visible on a match, else Collapsed) to a Visibility target and a bool to any
    /// other target; back, a checked radio button gives the named shape and an unchecked one
    /// changes nothing.
    /// </summary>
    public class IconShapeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            bool match = value is IconShapes && value.ToString() == (string)parameter;
            if (targetType == typeof(Visibility))
                return match ? Visibility.Visible : Visibility.Collapsed;
            return match;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is bool && (bool)value)
                return Enum.Parse(typeof(IconShapes), (string)parameter);
            return Binding.DoNothing;
        }
    }
}
