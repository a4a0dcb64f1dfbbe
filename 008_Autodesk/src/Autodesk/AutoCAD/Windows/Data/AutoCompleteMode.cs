/*
 * Combinable autocomplete bit flags; for example Enabled | SuggestionList gives 0x5, while None
 * (0) sets none.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.Windows.Data
{
	[Flags]
	public enum AutoCompleteMode
	{
		HideSysvars = 0x10,
		Icons = 0x8,
		SuggestionList = 0x4,
		WordComplete = 0x2,
		Enabled = 0x1,
		None = 0x0
	}
}
