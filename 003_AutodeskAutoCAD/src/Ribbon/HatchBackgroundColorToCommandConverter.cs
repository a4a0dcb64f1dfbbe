/*
 * Carries a ribbon background color choice for a hatch into the drawing. Convert passes the value
 * through unchanged. ConvertBack unwraps the color and formats it as the answer to the -hatchedit
 * color option. It then queues the command and returns an unset value, so nothing is written back
 * through the binding.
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
    class HatchBackgroundColorToCommandConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Return if this converter is called to initialize target value.
            if (value == DependencyProperty.UnsetValue)
                return DependencyProperty.UnsetValue;

            // A raw Color is used as is; otherwise an INamedValue wrapper from a color list is
            // unwrapped, and any other value throws NotSupportedException.
            Color colorValue = value as Color;
            if (colorValue == null)
            {
                INamedValue nameValue = value as INamedValue;
                if (nameValue != null)
                    colorValue = nameValue.Value as Color;
            }

            if (colorValue == null)
                throw new NotSupportedException();

            string commandString;
            // The checks run in order: a book color goes out as book and color name, a true color
            // as R,G,B, a None color as a single period, an ACI color as its index, and anything
            // else as its ToString text. For example, ACI 5 gives
            // "^R^C^C_-hatchedit\n_color\n\n5\n".
            if (colorValue.HasBookName)
            {
                commandString = string.Format("^R^C^C_-hatchedit\n_color\n\n_COlorbook\n{0}\n{1}\n", colorValue.BookName, colorValue.ColorName);
            }
            else if (colorValue.ColorMethod == ColorMethod.ByColor)
            {
                commandString = string.Format("^R^C^C_-hatchedit\n_color\n\n_Truecolor\n{0},{1},{2}\n", colorValue.Red, colorValue.Green, colorValue.Blue);
            }
            else if (colorValue.IsNone)
            {
                commandString = "^R^C^C_-hatchedit\n_color\n\n.\n";
            }
            else if (colorValue.ColorMethod == ColorMethod.ByAci)
            {
                commandString = string.Format("^R^C^C_-hatchedit\n_color\n\n{0}\n", colorValue.ColorIndex);
            }
            else
            {
                commandString = string.Format("^R^C^C_-hatchedit\n_color\n\n{0}\n", colorValue.ToString());
            }

            Autodesk.AutoCAD.ApplicationServices.Application.UIBindings.Collections.Selection.IsContinuing = true;
            RibbonUtil.SendStringToExecute(commandString, true, false, false, true, null, SenderType.Ribbon, true);

            return DependencyProperty.UnsetValue;
        }
    }
}
