/*
 * Sends a typed hatch pattern angle to the drawing as a -hatchedit answer. Convert passes the
 * value through. ConvertBack writes the value's text after the option keyword and two empty
 * answers, queues the command and returns an unset value. A null value sends nothing.
 */
using System;
using System.Windows;
using System.Windows.Data;
using Autodesk.AutoCAD.Windows.Data;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.ApplicationServices.Core;
using Autodesk.AutoCAD.Internal.Windows;

namespace Autodesk.AutoCAD.Ribbon
{
    class HatchPatternAngleToCommandConverter : IValueConverter
    {

        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value != null)
            {
                // value.ToString() formats numbers with the current thread culture, not with the
                // culture argument.
                string commandString = string.Format("^R^C^C_-hatchedit\n_p\n\n\n{0}\n", value.ToString());

                // IsContinuing stays set for the queued command, which clears it when it ends; it
                // is reset here only when sending throws.
                try
                {
                    // The continuing flag is raised only when RibbonSelectionManager reports the
                    // ribbon select mode; otherwise the flag is left as it was.
                    if (RibbonSelectionManager.GetRibbonSelectMode())
                    {
                        Autodesk.AutoCAD.ApplicationServices.Application.UIBindings.Collections.Selection.IsContinuing = true;
                    }

                    RibbonUtil.SendStringToExecute(commandString, true, false, false, true, null, SenderType.Ribbon, true);
                }
                catch
                {
                    Autodesk.AutoCAD.ApplicationServices.Application.UIBindings.Collections.Selection.IsContinuing = false;
                    throw;
                }
            }               
            return DependencyProperty.UnsetValue;
        }

        #endregion
    }
}
