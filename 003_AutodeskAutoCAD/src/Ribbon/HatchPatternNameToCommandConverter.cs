/*
 * Sends a chosen hatch pattern name to the drawing through -hatchedit. It builds on
 * OptimizeBaseConverter: ConvertBack reaches OnConvertBack directly, or, with optimization
 * enabled, reaches Apply after the base class timer fires. Both routes run DoCommand. Convert
 * returns the value unchanged.
 */
using System;
using System.Windows.Data;
using System.Windows;
using Autodesk.AutoCAD.Internal.Windows;
using Autodesk.AutoCAD.Windows.Data;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.ApplicationServices.Core;

namespace Autodesk.AutoCAD.Ribbon
{
    class HatchPatternNameToCommandConverter : OptimizeBaseConverter
    {
        protected override object OnConvertTo(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value;
        }

        protected override void Apply(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture, Document document)
        {
            DoCommand(value, targetType, parameter, culture);
        }

        protected override object OnConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            DoCommand(value, targetType, parameter, culture);            
            return DependencyProperty.UnsetValue;
        }

        private void DoCommand(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Null, unset and DoNothing values mean there is nothing to apply, so no command is
            // sent.
            if (value == null || value == DependencyProperty.UnsetValue || value == System.Windows.Data.Binding.DoNothing)
                return;

            // Value can be wrapped as a NamedValue.
            INamedValue nameValue = value as INamedValue;
            if (nameValue != null)
                value = nameValue.Value;

            string commandString;

            // SOLID takes no further answers, USER is followed by three empty answers and any
            // other name by two, so the number of accepted defaults depends on the pattern kind.
            // The names are compared case-sensitively, matching the upper-case text that
            // HatchPatternNameConverter produces.
            if (value.ToString().Equals("SOLID"))
            {
                commandString = "^R^C^C_-hatchedit\n_p\nSOLID\n";
            }
            else if (value.ToString().Equals("USER"))
            {
                commandString = "^R^C^C_-hatchedit\n_p\nUSER\n\n\n\n";
            }
            else
            {
                commandString = string.Format("^R^C^C_-hatchedit\n_p\n{0}\n\n\n", value.ToString());
            }

            Autodesk.AutoCAD.ApplicationServices.Application.UIBindings.Collections.Selection.IsContinuing = true;
            RibbonUtil.SendStringToExecute(commandString, true, false, false, true, null, SenderType.Ribbon, true);
        }
    }
}
