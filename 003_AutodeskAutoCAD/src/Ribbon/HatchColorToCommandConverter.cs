/*
 * Applies a ribbon color choice to the selected objects through the _chprop command. Convert
 * returns the value unchanged. ConvertBack unwraps the Color from a raw value or an INamedValue
 * and formats it as the color answer. It then queues the command with the selection marked as
 * continuing. The final empty answer in each string closes the property prompt after the color is
 * set.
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
    class HatchColorToCommandConverter : IValueConverter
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

            Color colorValue = value as Color;
            if (colorValue == null)
            {
                INamedValue nameValue = value as INamedValue;
                if (nameValue != null)
                    colorValue = nameValue.Value as Color;
            }

            // Values that are neither a Color nor a wrapped Color are rejected with
            // NotSupportedException, so no command is built from them.
            if (colorValue == null)
                throw new NotSupportedException();

            string commandString;
            // Book colors take precedence over their RGB values, ByLayer and ByBlock are sent as
            // keywords, an ACI color sends its index, and any other method falls back to ToString
            // text. For example, index 1 gives "^R^C^C_chprop\n_color\n1\n\n".
            if (colorValue.HasBookName)
            {
                commandString = string.Format("^R^C^C_chprop\n_color\n_COlorbook\n{0}\n{1}\n\n", colorValue.BookName, colorValue.ColorName);
            }
            else if (colorValue.ColorMethod == ColorMethod.ByColor)
            {
                commandString = string.Format("^R^C^C_chprop\n_color\n_Truecolor\n{0},{1},{2}\n\n", colorValue.Red, colorValue.Green, colorValue.Blue);
            }
            else if (colorValue.ColorMethod == ColorMethod.ByLayer)
            {
                commandString = "^R^C^C_chprop\n_color\n_bylayer\n\n";
            }
            else if (colorValue.ColorMethod == ColorMethod.ByBlock)
            {
                commandString = "^R^C^C_chprop\n_color\n_byblock\n\n";
            }
            else if (colorValue.ColorMethod == ColorMethod.ByAci)
            {
                commandString = string.Format("^R^C^C_chprop\n_color\n{0}\n\n", colorValue.ColorIndex);
            }
            else
            {
                commandString = string.Format("^R^C^C_chprop\n_color\n{0}\n\n", colorValue.ToString()); 
            }

            Autodesk.AutoCAD.ApplicationServices.Application.UIBindings.Collections.Selection.IsContinuing = true;
            RibbonUtil.SendStringToExecute(commandString, true, false, false, true, null, SenderType.Ribbon, true);

            return DependencyProperty.UnsetValue;
        }
    }
}
