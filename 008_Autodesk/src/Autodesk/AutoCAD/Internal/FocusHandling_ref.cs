/*
 * Declares style bits, event indexes and handler delegates for a group control; the focus, hide
 * and resize handlers receive the GroupControl as sender.
 */
using System;
using System.Runtime.InteropServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.Runtime.Cpp;
using Autodesk.AutoCAD.Windows;

namespace Autodesk.AutoCAD.Internal
{
	[Flags]
	public enum GroupControlStyles
	{
		ShowChevron = 0x00000001,
		ShowButtonForce = 0x00000002,
		ShowNonActive = 0x00000004,
		ShowNoBorder = 0x00000008,
		ShowTransparentButton = 0x00000010,
		ShowButtonBorder = 0x00000020,
		/// <summary>
		/// Values jump from 0x20 to 0x80, leaving 0x40 without a member.
		/// </summary>
		ShowOpaqueImage = 0x00000080
	}

	public delegate void FocusChangedEventHandler(GroupControl sender);

	/// <summary>
	/// bHidden is marshaled as a one-byte Boolean.
	/// </summary>
	public delegate void HiddenChangedEventHandler(GroupControl sender, [MarshalAs(UnmanagedType.U1)] bool bHidden);

	public delegate void GroupResizedEventHandler(GroupControl sender);

	[Flags]
	public enum GroupControlEventIndex
	{
		Show,
		Hide,
		ChevronClick,
		TitleButtonClick,
		FocusChange,
		Resize
	}

	public delegate void GroupControlEventHandler(object sender, EventArgs e);
}
