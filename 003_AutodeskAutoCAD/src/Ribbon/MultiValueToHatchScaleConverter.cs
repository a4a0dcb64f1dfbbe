/*
 * Converts between a numeric hatch scale and the text shown in a ribbon box bound to two sources.
 * Convert formats the first value with TextIPEUtils when it is a double. ConvertBack parses the
 * text and returns a two-element array whose first slot carries the new scale and whose second
 * slot is always DoNothing.
 */
using System;
using System.Windows;
using System.Windows.Data;
using Autodesk.AutoCAD.Windows.Data;
using System.Globalization;
using Autodesk.AutoCAD.Windows;

namespace Autodesk.AutoCAD.Ribbon
{
    class MultiValueToHatchScaleConverter : IMultiValueConverter
    {
        #region IMultiValueConverter Members

        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Exactly two bound values are expected; any other count gives null, and only the
            // first value is shown.
            if (values == null || values.Length != 2)
                return null;
            if (values[0] is double)
                return Autodesk.AutoCAD.Internal.TextIPEUtils.NoUnitsNumberToString((double)values[0]);
            else
                return values[0];
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            // Both slots start as DoNothing, so null, unset, unparsable or non-positive input
            // leaves the sources unchanged. For example, "2.5" puts 2.5 in the first slot, while
            // "0" or "-1" leaves it as DoNothing.
            object[] values = new object[2];
            values[0] = DataBindings.DoNothing;
            values[1] = DataBindings.DoNothing;
            if (value != null && value != DependencyProperty.UnsetValue)
            {
                // Hatch pattern Scale is always a positive real number greater than 0.0.
                if (value is double)
                {
                    double pScale = (double)value;
                    if (pScale > 0)
                        values[0] = pScale;
                }
                else
                {
                    double dScale = 0;
                    if (Autodesk.AutoCAD.Internal.TextIPEUtils.StringToNoUnitsNumber(value.ToString(), ref dScale))
                    {
                        if (dScale > 0)
                           values[0] = dScale;
                    }
                }
            }


            return values;
        }

        #endregion
    }
}
