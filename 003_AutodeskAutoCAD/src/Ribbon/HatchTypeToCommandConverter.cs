/*
 * Switches the selected hatch to a gradient when a ribbon toggle is turned on. Convert passes the
 * value through. ConvertBack sends the -hatchedit _G sequence only when the value converts to
 * true; false, null and unset values send nothing.
 */
using System;
using System.Windows;
using System.Windows.Data;
using Autodesk.AutoCAD.Windows.Data;
using Autodesk.AutoCAD.ApplicationServices.Core;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Internal;

namespace Autodesk.AutoCAD.Ribbon
{
    class HatchTypeToCommandConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == DependencyProperty.UnsetValue)
                return DependencyProperty.UnsetValue;
            if (value == null)
                return null;
            // ToBoolean also accepts strings such as "True"; a string it cannot parse throws
            // FormatException.
            bool boolValue = System.Convert.ToBoolean(value);
            if (boolValue)
            {
                string commandString = "^R^C^C_-hatchedit\n_p\n_G\n\n\n\n";
                Autodesk.AutoCAD.ApplicationServices.Application.UIBindings.Collections.Selection.IsContinuing = true;
                RibbonUtil.SendStringToExecute(commandString, true, false, false, true, null, SenderType.Ribbon, true);
            }
            return DependencyProperty.UnsetValue;
        }
    }
}
