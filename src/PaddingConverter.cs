using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace MetroGraphicsPackage
{
    /// <summary>
    /// Turns Padding (the percent of the size taken by the space around the icon) into the margin
    /// on each side of the icon in a 100 x 100 box: half the padding, so 20 gives 10 on each side.
    /// A null padding (mixed values) gives no margin.
    /// </summary>
    public class PaddingConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is double ? new Thickness((double)value / 2) : new Thickness(0);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
