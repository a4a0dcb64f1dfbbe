/*
 * Adds two queries to the owner-draw combo box wrapper, each forwarding to a native helper.
 */
using System;
using System.Runtime.InteropServices;

namespace Autodesk.AutoCAD.Internal;

public class OwnerDrawComboBox : COwnerDrawComboBoxWrapper
{
	private unsafe ail* imp()
	{
		return (ail*)m_pCtrl;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe bool IsInEdit(System.Windows.Forms.DrawItemState state)
	{
		imp();
		// The DrawItemState flags are passed as their raw uint value. GC.KeepAlive keeps this
		// wrapper reachable until the native call has returned.
		var result = global::Module1.nlv((uint)state);
		GC.KeepAlive(this);
		return result;
	}

	public unsafe bool VistaTheme
	{
		[return: MarshalAs(UnmanagedType.U1)]
		get
		{
			imp();
			var result = global::Module1.nlu();
			GC.KeepAlive(this);
			return result;
		}
	}
}
