/*
 * Links a ribbon control for one of a hatch's two gradient colors to the hatch in the drawing.
 * Convert reads the color at the slot given by the binding parameter (0 or 1) from the single
 * selected hatch through an open-close transaction. It then passes that color to
 * ColorToNamedValueConverter for display. ConvertBack turns a picked color into a -hatchedit reply
 * sequence followed by a color answer and queues it on the command line, so the drawing changes
 * through the command rather than by writing to the hatch here. IsOneColor reads the hatch's
 * one-color mode, which picks the reply sequence for the first slot.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Data;
using Autodesk.AutoCAD.Windows.Data;
using Autodesk.AutoCAD.Colors;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.ApplicationServices.Core;
using Autodesk.AutoCAD.DatabaseServices;

namespace Autodesk.AutoCAD.Ribbon
{
    class GradientColorToCommandConverter : IValueConverter
    {
        /// <summary>
        /// Returns the gradient color at index only when the selection holds exactly one object and
        /// it is a hatch; any other index, selection, invalid object id or missing active document
        /// gives null, which Convert turns into an unset value. For example, index 1 on a hatch
        /// with two gradient entries returns the second entry's color, while the same index on a
        /// hatch with one entry returns null.
        /// </summary>
        private Color getGradientColorAt(int index)
        {
            if (index < 0 || index > 1)  // We have only 2 color in gradient
                return null;

            Color color = null;
            
            // Handle the only gradient hatch in this collection.
            if (Autodesk.AutoCAD.ApplicationServices.Application.UIBindings.Collections.Selection.ContainsOnly("Hatch") &&
                Autodesk.AutoCAD.ApplicationServices.Application.UIBindings.Collections.Selection.Count == 1)
            {
                IDataItem item = Autodesk.AutoCAD.ApplicationServices.Application.UIBindings.Collections.Selection[0] as IDataItem;
                if (item != null)
                {
                    if (item.ObjectId.IsValid)
                    {
                        Document doc = Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
                        Database db = (doc != null) ? doc.Database : null;
                        if (db != null)
                        {
                            // The open-close transaction is used only to read the hatch and is
                            // committed after the color has been copied out.
                            using (OpenCloseTransaction trans = db.TransactionManager.StartOpenCloseTransaction())
                            {
                                using (Hatch hatch = trans.GetObject(item.ObjectId, OpenMode.ForRead) as Hatch)
                                {
                                    GradientColor[] gradColors = hatch.GetGradientColors();
                                    // The index is checked against the real array length, because
                                    // the hatch may report fewer colors than the two slots this
                                    // method accepts.
                                    if ((gradColors != null) && (gradColors.Length > 0) && index < gradColors.Length)
                                    {
                                        GradientColor gradColor = gradColors[index];
                                        color = gradColor.Color;
                                    }
                                }

                                trans.Commit();
                            }
                        }
                    }
                }
            }

            return color;
        }

        /// <summary>
        /// Reports the one-color gradient mode of the single selected hatch and falls back to true
        /// when no single hatch can be read.
        /// </summary>
        private bool IsOneColor
        {
            get
            {
                bool oneColor = true;

                // Handle the only gradient hatch in this collection.
                if (Autodesk.AutoCAD.ApplicationServices.Application.UIBindings.Collections.Selection.ContainsOnly("Hatch") &&
                    Autodesk.AutoCAD.ApplicationServices.Application.UIBindings.Collections.Selection.Count == 1)
                {
                    IDataItem item = Autodesk.AutoCAD.ApplicationServices.Application.UIBindings.Collections.Selection[0] as IDataItem;
                    if (item != null)
                    {
                        if (item.ObjectId.IsValid)
                        {
                            Document doc = Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
                            Database db = (doc != null) ? doc.Database : null;
                            if (db != null)
                            {
                                using (OpenCloseTransaction trans = db.TransactionManager.StartOpenCloseTransaction())
                                {
                                    using (Hatch hatch = trans.GetObject(item.ObjectId, OpenMode.ForRead) as Hatch)
                                    {
                                        oneColor = hatch.GradientOneColorMode;
                                    }

                                    trans.Commit();
                                }
                            }
                        }
                    }
                }

                return oneColor;
            }
        }

        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The binding parameter picks the color slot; -1 is rejected, and any other value
            // outside 0 and 1 ends as an unset value through getGradientColorAt.
            int index = -1;
            index = System.Convert.ToInt32(parameter);
            if (index == -1)
                throw new NotSupportedException();
            Color color = getGradientColorAt(index);
            if (color == null)
                return DependencyProperty.UnsetValue;

            ColorToNamedValueConverter convert = new ColorToNamedValueConverter();
            return convert.Convert(color, targetType, parameter, culture);
        }

        /// <summary>
        /// Builds the -hatchedit answers for the slot in the parameter and the color in the value,
        /// queues them, and returns an unset value so the binding writes nothing back itself.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            ColorToNamedValueConverter converter = new ColorToNamedValueConverter();
            converter.ConvertBack(value, targetType, parameter, culture);

            // Return if this converter is called to initialize target value.
            if (value == DependencyProperty.UnsetValue)
                return DependencyProperty.UnsetValue;

            Color colorValue = value as Color;
            int pValue = -1;
            pValue = System.Convert.ToInt32(parameter);

            // The value may arrive wrapped as an INamedValue from a color list; its Value is
            // unwrapped to get the Color.
            if (colorValue == null || !(parameter is int))
            {
                INamedValue nameValue = value as INamedValue;
                if (nameValue != null)
                    colorValue = nameValue.Value as Color;
            }
            parameter = System.Convert.ToInt32(parameter);


            if (colorValue == null || pValue == -1)
                throw new NotSupportedException();

            string commandString1 = "";
            switch (pValue)
            {
                case 0: // color_1
                    // The reply sequence for the first slot depends on the hatch's one-color mode,
                    // which is read from the selection at the moment the command is built.
                    if (IsOneColor)
                        commandString1 = "^R^C^C_-hatchedit\n_p\n\n_s\n";   // Two inputs expected for changing both.
                    else
                        commandString1 = "^R^C^C_-hatchedit\n_p\n\n_t\n";   // One input expected for changing only First Color.
                    break;
                case 1: // color_2
                    commandString1 = "^R^C^C_-hatchedit\n_p\n\n_t\n\n"; // One input expected for changing only Second Color. Second and Third will be skipped.
                    break;
            }

            string commandString2 = "";
            // The color answer is chosen in this order: a color book name wins over true color
            // RGB, then an ACI index, and anything else falls back to the color's ToString text.
            // For example, RGB 255,128,0 gives "_Truecolor\n255,128,0\n".
            if (colorValue.HasBookName)
            {
                commandString2 = string.Format("_COlorbook\n{0}\n{1}\n", colorValue.BookName, colorValue.ColorName);
            }
            else if (colorValue.ColorMethod == ColorMethod.ByColor)
            {
                commandString2 = string.Format("_Truecolor\n{0},{1},{2}\n", colorValue.Red, colorValue.Green, colorValue.Blue);
            }
            else if (colorValue.ColorMethod == ColorMethod.ByAci)
            {
                commandString2 = string.Format("{0}\n", colorValue.ColorIndex);
            }
            else
            {
                commandString2 = string.Format("{0}\n", colorValue.ToString());
            }

            string commandString = commandString1 + commandString2;

            if (pValue == 0)
                commandString += "\n"; // Confirm color_1 selection.

            // Marks the selection as continuing before the command is queued; the flag is left set
            // while the queued command runs.
            Autodesk.AutoCAD.ApplicationServices.Application.UIBindings.Collections.Selection.IsContinuing = true;
            RibbonUtil.SendStringToExecute(commandString, true, false, false, true, null, SenderType.Ribbon, true);
            return DependencyProperty.UnsetValue;
        }
        #endregion
    }
}
