/*
 * Normalizes a hatch pattern name for display in the ribbon pattern list. Convert classifies the
 * name with HatchPatterns.ValidPatternName and maps solid fill and user-defined names to SOLID and
 * USER. It strips one leading '*' or '_' from other names and upper-cases the result. ConvertBack
 * returns the value unchanged.
 */
using System;
using System.Windows.Data;
using System.Globalization;
using Autodesk.AutoCAD.Windows.Data;

namespace Autodesk.AutoCAD.Ribbon
{
    class HatchPatternNameConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null)
                return value;

            string strValue = value as string;
            // Null, non-string and empty values come back unchanged, which also keeps strValue[0]
            // below from being read on an empty string.
            if (strValue == null || strValue.Length == 0 )
                return value;

            switch (HatchPatterns.ValidPatternName(strValue))
            {
            case PatPatternCategory.kSolid_fill:
                strValue = "SOLID"; // Solid fill is a special case.
               break;
            case PatPatternCategory.kUserdef:
                strValue = "USER"; // USER is an invalid pattern name, so it doesn't exist in the pattern list.
                break;
            case PatPatternCategory.kCustomdef:
            case PatPatternCategory.kInvalid:
            default:
                // Only the first character is stripped, so "_ansi31" becomes "ANSI31" while "__x"
                // becomes "_X".
                if (strValue[0] == '*') // User defined pattern: strip asterisk
                    strValue = strValue.Substring(1);
                else if (strValue[0] == '_') // Custom pattern: strip underline
                    strValue = strValue.Substring(1);
                break;
            }


            return strValue.ToUpper();
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value;
        }

        #endregion
    }
}
