using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using Autodesk.AutoCAD.Colors;

namespace Autodesk.AutoCAD.Windows.Data
{
    /// <summary>
    /// A cell style name is shown in its local form when it is a reserved one; null (the selected
    /// cells differ) shows as varies and an empty name as taken from the row or column.
    /// </summary>
    public partial class CellStyleConverter
    {
        private static readonly global::AcDb.reservedStringEnumType[] s_reserved =
        {
            global::AcDb.reservedStringEnumType.kTitle, global::AcDb.reservedStringEnumType.kHeader, global::AcDb.reservedStringEnumType.kData
        };

        public virtual unsafe object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
                return mVaries ?? (mVaries = "*VARIES*");
            string name = value.ToString();
            if (name.Length == 0)
                return mByRowColumn ?? (mByRowColumn = "By Row/Column");
            fixed (char* pName = name)
            {
                if (!IsCellStyleReservedString(pName))
                    return name;
            }
            foreach (global::AcDb.reservedStringEnumType kind in s_reserved)
            {
                if (name == new string(global::Module1.acdbGetReservedString(kind, false)))
                    return new string(global::Module1.acdbGetReservedString(kind, true));
            }
            return name;
        }

        public virtual object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string name = value as string;
            if (name == null || name == mVaries)
                return null;
            return name == mByRowColumn ? "" : GetCellStyleGlobalName(name);
        }
    }

    /// <summary>
    /// A colour as a named item: its colour name, "Color" and its index for an index colour, or
    /// else its converter's text; back again, the item's colour.
    /// </summary>
    public class ColorToNamedValueConverter : IValueConverter
    {
        public virtual object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Color color = value as Color ?? throw new NotSupportedException();
            string name = color.HasColorName ? color.ColorName
                : color.IsByAci ? NativeMethods.LoadStringW(NativeMethods.hResDll, 4257u) + " " + color.ColorIndex
                : TypeDescriptor.GetConverter(color).ConvertToString(color);
            return new NewDataItem(name, color);
        }

        public virtual object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is NewDataItem item ? item.Value : throw new NotSupportedException();
        }
    }

    public partial class NullToVariesConverter
    {
        private static object VariesValue
        {
            get { return g_VariesValue ?? (g_VariesValue = new NewDataItem("*VARIES*", null)); }
        }
    }

    /// <summary>
    /// A plot style name is shown as the item of that plot style in the drawing, or null.
    /// </summary>
    public partial class PlotStyleNameToDataItemConverter
    {
        public virtual object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string name = value as string;
            if (string.IsNullOrEmpty(name))
                return null;
            DataItemCollection styles = Autodesk.AutoCAD.ApplicationServices.Application.UIBindings.Collections.PlotStyles;
            return styles?.Cast<NewDataItem>().FirstOrDefault(item => string.Equals(item.Name, name, StringComparison.OrdinalIgnoreCase));
        }
    }

    /// <summary>
    /// Converts through the target type's converter, else the value's, else Convert.ChangeType.
    /// </summary>
    public partial class StandardConverter
    {
        private object Convert(object value, Type conversionType, object parameter)
        {
            if (value == null || conversionType == null || conversionType.IsInstanceOfType(value))
                return value;
            TypeConverter target = TypeDescriptor.GetConverter(conversionType);
            if (target.CanConvertFrom(value.GetType()))
                return target.ConvertFrom(null, CultureInfo.CurrentCulture, value);
            TypeConverter source = TypeDescriptor.GetConverter(value);
            if (source.CanConvertTo(conversionType))
                return source.ConvertTo(null, CultureInfo.CurrentCulture, value, conversionType);
            return System.Convert.ChangeType(value, conversionType, CultureInfo.CurrentCulture);
        }
    }

    internal partial class InvalidatePropertyWorker
    {
        /// <summary>
        /// Tells each item that is still alive which of its properties changed, once each.
        /// </summary>
        internal void Notify()
        {
            if (mInvalidatingProperties.Count == 0)
                return;
            List<KeyValuePair<WeakReference, string>> pending = mInvalidatingProperties.ToList();
            mInvalidatingProperties.Clear();
            foreach (KeyValuePair<WeakReference, string> entry in pending)
                (entry.Key.Target as IInvalidateProperty)?.InvalidateProperty(entry.Value);
        }
    }

    partial class NonCollectionProperty
    {
        public unsafe AcDiDynamicObject* GetItem(NewDataItem dataitem)
        {
            return getDiItem(mPropertyName, dataitem?.Value);
        }
    }

    internal partial class UIFontInfoCollection
    {
        internal UIFontInfoCollection()
        {
            resetFontCollection();
        }
    }
}
