/*
 * Maps a bool to Visibility for one-way WPF bindings, where the converter parameter string picks
 * whether true shows or hides the element; results are only Visible or Collapsed, never Hidden.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace Brimeto.Ribbon._3DMeasure
{
    [ValueConversion(typeof(bool), typeof(Visibility))]
    public class InvertableBooleanToVisibilityConverter : IValueConverter
    {
        private enum Parameters
        {
            Normal, Inverted
        }
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var boolValue = (bool)value;
            // The parameter must name a member, e.g. "Inverted" turns true into Collapsed.
            var direction = (Parameters)Enum.Parse(typeof(Parameters), (string)parameter);

            if (direction == Parameters.Inverted)
                return !boolValue ? Visibility.Visible : Visibility.Collapsed;
            else
                return boolValue ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
