/*
 * Converts a render preset name to the item of that name in the RENDER_PRESETS_MR UI binding
 * collection, and converts an item back to its name, for WPF data binding.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace Autodesk.AutoCAD.Windows.Data
{
	public class RenderPresetConverter : IValueConverter
	{
		public virtual object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (value == null)
			{
				return value;
			}
			string text = value as string;
			// Non-string values arrive here as null and also yield null.
			if (string.IsNullOrEmpty(text))
			{
				return null;
			}
			// Name matching is ordinal and case-sensitive; returns null when no item matches.
			return Autodesk.AutoCAD.ApplicationServices.Application.UIBindings.Collections["RENDER_PRESETS_MR"].Cast<NewDataItem>().FirstOrDefault((NewDataItem item) => item.Name.Equals(text));
		}

		public virtual object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			NewDataItem newDataItem = value as NewDataItem;
			if (newDataItem == null)
			{
				return newDataItem;
			}
			return newDataItem.Name;
		}
	}
}
