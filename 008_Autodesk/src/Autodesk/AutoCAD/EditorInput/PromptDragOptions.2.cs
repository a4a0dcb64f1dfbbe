/*
 * Holds the selection, drag callback and cursor for a drag prompt, and adapts the callback to
 * integer status codes through Sampler. Both constructors pass the prompt text to the base options
 * and then go through CommonInit, which rejects a null selection or callback. Sampler passes the
 * current point and a matrix to the callback, which may change the matrix, and turns the returned
 * SamplerStatus into a code. Any exception is reported and gives the same code as an unknown
 * status.
 */
#define DEBUG
using System;

namespace Autodesk.AutoCAD.EditorInput
{
	public sealed partial class PromptDragOptions : PromptEditorOptions
	{
		private void CommonInit(SelectionSet selection, DragCallback callback)
		{
			if (selection == null)
			{
				throw new ArgumentNullException("selection");
			}
			if (callback == null)
			{
				throw new ArgumentNullException("callback");
			}
			m_selection = selection;
			m_callback = callback;
		}

		private int Sampler(ref Autodesk.AutoCAD.Geometry.Point3d pt, ref Autodesk.AutoCAD.Geometry.Matrix3d mat)
		{
			int result;
			try
			{
				// pt is passed to the callback by value, so only changes to mat reach the caller
				// through the ref parameter.
				SamplerStatus samplerStatus = m_callback(pt, ref mat);
				switch (samplerStatus)
				{
				case SamplerStatus.OK:
					result = 5100;
					break;
				case SamplerStatus.NoChange:
					result = 5000;
					break;
				case SamplerStatus.Cancel:
					result = -5002;
					break;
				default:
					// DEBUG is defined at the top of the file, so this assert is compiled in and
					// fires for any status not listed above.
					System.Diagnostics.Debug.Assert(false, "New SamplerStatus?");
					result = -5001;
					break;
				}
			}
			catch (System.Exception e)
			{
				// The exception does not reach the caller. It goes to the runtime filter, and the
				// result is -5001, the same as the default case.
				Autodesk.AutoCAD.Runtime.UnhandledExceptionFilter.CerOrShowExceptionDialog(e);
				result = -5001;
			}
			return result;
		}

		public PromptDragOptions(SelectionSet selection, string messageAndKeywords, string globalKeywords, DragCallback callback) : base(messageAndKeywords, globalKeywords)
		{
			CommonInit(selection, callback);
		}

		public PromptDragOptions(SelectionSet selection, string message, DragCallback callback) : base(message)
		{
			CommonInit(selection, callback);
		}

		/// <summary>
		/// Both this property and AllowArbitraryInput only forward to the base properties and store
		/// nothing of their own.
		/// </summary>
		public new bool AllowNone
		{
			get
			{
				return base.AllowNone;
			}
			set
			{
				base.AllowNone = value;
			}
		}

		public new bool AllowArbitraryInput
		{
			get
			{
				return base.AllowArbitraryInput;
			}
			set
			{
				base.AllowArbitraryInput = value;
			}
		}

		public SelectionSet Selection
		{
			get
			{
				return m_selection;
			}
		}

		public DragCallback Callback
		{
			get
			{
				return m_callback;
			}
			set
			{
				m_callback = value;
			}
		}

		public DragCursor Cursor
		{
			get
			{
				return m_cursor;
			}
			set
			{
				m_cursor = value;
			}
		}
	}
}
