using Autodesk.Revit.DB;
using System;
using System.Globalization;
using System.Windows.Data;

namespace Brimeto.Ribbon._3DMeasure
{
    /// <summary>
    /// Returns a rounded double in display units, not a string. UnitsOptions must be set before
    /// binding, and a value that is not a boxed double throws.
    /// </summary>
    class LengthConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            double length = (double)value;

            FormatLength(_3DMeasureModel.UnitsOptions, ref length);

            return length;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        private static void FormatLength(Units units, ref double length)
        {
            FormatOptions lengthFormat = units.GetFormatOptions(SpecTypeId.Length);

            double revitBaseAccuracy = lengthFormat.Accuracy;
            // Example: Accuracy 0.01 and 0.25 give 2 decimal places, 0.5 gives 1 and 1 gives 0.
            // Math.Round takes 15 places at most.
            int decimalPlaces = Math.Min((int)((decimal)revitBaseAccuracy).Scale, 15);

            // Converts first, because Accuracy is expressed in the display unit.
            length = UnitUtils.ConvertFromInternalUnits(length, lengthFormat.GetUnitTypeId());
            length = Math.Round(length, decimalPlaces);
        }
    }
}
