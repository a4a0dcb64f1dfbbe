/*
 * Static helpers for the active text editor. The range properties read native minimum and maximum
 * limits for oblique angle, tracking factor and width scale on every access, with no caching. Each
 * method fetches the active text editor from native code, forwards one auto-numbering or stacking
 * operation to it and returns the native boolean result.
 */
using System.Runtime.InteropServices;
namespace Autodesk.AutoCAD.Internal
{
	public partial class TextIPEUtils
	{
		public static double MinimumObliqueAngle => NativeMethods.GetMinimumObliqueAngle();

		public static double MaxmumObliqueAngle => NativeMethods.GetMaximumObliqueAngle();

		public static double MinimumTrackingFactor => NativeMethods.GetMinimumTrackingFactor();

		public static double MaxmumTrackingFactor => NativeMethods.GetMaximumTrackingFactor();

		public static double MinimumWidthScale => NativeMethods.GetMinimumWidthScale();

		public static double MaxmumWidthScale => NativeMethods.GetMaximumWidthScale();

		/// <summary>
		/// The private constructor keeps the class from being instantiated, since every member is
		/// static.
		/// </summary>
		private TextIPEUtils()
		{
		}

		/// <summary>
		/// The result is marshaled as a one-byte boolean, as it is for every operation below.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public static unsafe bool UndoAutoNumbering()
		{
			// The editor is fetched anew on each call, so the operation targets whichever editor
			// is active at that moment.
			return NativeMethods.TextEditorUndoAutoNumbering(NativeMethods.GetActiveTextEditor());
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public static unsafe bool RedoAutoNumbering()
		{
			return NativeMethods.TextEditorRedoAutoNumbering(NativeMethods.GetActiveTextEditor());
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public static unsafe bool RestartAutoNumbering()
		{
			return NativeMethods.TextEditorRestartAutoNumbering(NativeMethods.GetActiveTextEditor());
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public static unsafe bool ContinueAutoNumbering()
		{
			return NativeMethods.TextEditorContinueAutoNumbering(NativeMethods.GetActiveTextEditor());
		}

		/// <summary>
		/// Unstack, Horizontal, Diagonal and StackProperties follow the same pattern, each with its
		/// own native stacking call.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public static unsafe bool Unstack()
		{
			return NativeMethods.TextEditorUnstack(NativeMethods.GetActiveTextEditor());
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public static unsafe bool Horizontal()
		{
			return NativeMethods.TextEditorStackHorizontal(NativeMethods.GetActiveTextEditor());
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public static unsafe bool Diagonal()
		{
			return NativeMethods.TextEditorStackDiagonal(NativeMethods.GetActiveTextEditor());
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public static unsafe bool StackProperties()
		{
			return NativeMethods.TextEditorStackProperties(NativeMethods.GetActiveTextEditor());
		}
	}
}
