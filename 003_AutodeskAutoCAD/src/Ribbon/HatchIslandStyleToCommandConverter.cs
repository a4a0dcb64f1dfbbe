/*
 * Turns a ribbon island style choice into a -hatchedit _S answer and queues it on the command
 * line. Convert passes the value through. ConvertBack maps 0, 1 and 2 to the _N, _O and _I
 * keywords and returns an unset value.
 */
using System;
using System.Windows;
using System.Windows.Data;
using Autodesk.AutoCAD.Windows.Data;
using Autodesk.AutoCAD.Colors;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.ApplicationServices.Core;

namespace Autodesk.AutoCAD.Ribbon
{
    class HatchIslandStyleToCommandConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Return if this converter is called to initialize this value.
            if (value == DependencyProperty.UnsetValue)
                return DependencyProperty.UnsetValue;

            // Use converted int value to map island style value.
            string command = "";
            // ToInt16 accepts boxed numbers or numeric strings; a value outside 0 to 2 leaves
            // command empty, and the command is still queued with an empty answer line.
            switch (System.Convert.ToInt16(value))
            {
                case 0: // Normal
                    command = "_N";
                    break;
                case 1: // Outer
                    command = "_O";
                    break;
                case 2: // Ignore;
                    command = "_I";
                    break;
                default:
                    break;
            }
            
            // Concatenate command string.
            string commandString = string.Format("^R^C^C_-hatchedit\n_S\n{0}\n", command);

            // The selection is marked as continuing before the command is queued, the same way as
            // in the other hatch converters.
            Autodesk.AutoCAD.ApplicationServices.Application.UIBindings.Collections.Selection.IsContinuing = true;
            RibbonUtil.SendStringToExecute(commandString, true, false, false, true, null, SenderType.Ribbon, true);

            return DependencyProperty.UnsetValue;
        }
    }
}
