/*
 * Lets a ribbon toggle show and set whether the current hatch is annotative. Convert asks
 * HatchUtils for the current state. ConvertBack turns the toggle's boolean into a -hatchedit
 * annotative answer of _Y or _N, queues it with the selection marked as continuing, and returns an
 * unset value so the binding source is not written.
 */
using System;
using System.Windows;
using System.Windows.Data;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.ApplicationServices.Core;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Windows.Data;

namespace Autodesk.AutoCAD.Ribbon
{
    class HatchAnnotativeToCommandConverter : IValueConverter
    {

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {

            return HatchUtils.IsCurrentHatchAnnotative();
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Return if this converter is called to initialize target value.
            if (value == DependencyProperty.UnsetValue)
                return DependencyProperty.UnsetValue;

            // Any value System.Convert.ToBoolean accepts works here; for example, the string
            // "True" gives _Y.
            bool boolValue = System.Convert.ToBoolean(value);
            string commandString = string.Format("^R^C^C_-hatchedit\n_an\n{0}\n", boolValue == true ? "_Y" : "_N");

            Autodesk.AutoCAD.ApplicationServices.Application.UIBindings.Collections.Selection.IsContinuing = true;
            RibbonUtil.SendStringToExecute(commandString, true, false, false, true, null, SenderType.Ribbon, true);

            return DependencyProperty.UnsetValue;
        }
    }
}
