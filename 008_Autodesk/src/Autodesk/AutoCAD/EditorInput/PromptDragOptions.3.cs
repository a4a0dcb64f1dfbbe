using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using Autodesk.AutoCAD.Geometry;

namespace Autodesk.AutoCAD.EditorInput
{
	using Autodesk.AutoCAD.Internal; // For PromptEditorOptions

	/// <summary>
	/// Represents the set of options used to configure a Drag call to the Editor of a document.
	/// </summary>
	public sealed partial class PromptDragOptions : PromptEditorOptions
	{
		/// <summary>
		/// Both constructors route through here so a drag option can never start with a null
		/// selection or callback.
		/// </summary>
		private void CommonInit(SelectionSet selection, DragCallback callback)
		{
			if (null == selection)
			{
				throw new ArgumentNullException("selection");
			}
			if (null == callback)
			{
				throw new ArgumentNullException("callback");
			}
			m_selection = selection;
			m_callback = callback;
		}
		/// <summary>
		/// Bridges the user's DragCallback to the native sampler, which expects an integer prompt
		/// status rather than a SamplerStatus.
		/// </summary>
		private int Sampler(ref Point3d pt, [In, Out] ref Matrix3d mat)
		{
			int nResult;
			try
			{
				// The matrix is passed by reference so the callback can replace the transform the
				// editor will apply for this sample.
				SamplerStatus status = m_callback(pt, ref mat);
				switch(status)
				{
				case SamplerStatus.OK:
					nResult = (int)PromptStatusSDK.Sampled;
					break;
				case SamplerStatus.NoChange:
					nResult = (int)PromptStatusSDK.Unchanged;
					break;
				case SamplerStatus.Cancel:
					nResult = (int)PromptStatusSDK.UserCancelled;
					break;
				// An unrecognised status is reported as an error instead of being passed through
				// as an unknown code.
				default:
					Debug.Assert(false, "New SamplerStatus?");
					nResult = (int)PromptStatusSDK.Error;
					break;
				}
			}
			catch(Exception ex)
			{
				System.Windows.Forms.Application.OnThreadException(ex);
				nResult = (int)PromptStatusSDK.Error;
			}
			return nResult;
		}
		/// <summary>
		/// Creates a new options object initialized with the specified
		/// SelectionSet, message & keywords, global keywords & callback.
		/// </summary>
		/// <param name="selection">
		/// The SelectionSet whose objects would be passed to the provided samplers.
		/// </param>
		/// <param name="messageAndKeywords">
		/// The prompt for entering the value, along with any keywords to be presented.
		/// </param>
		/// <param name="globalKeywords">
		/// The complete set of keywords to be used by the editor.
		/// </param>
		/// <param name="callback">
		/// A .NET delegate function that will have to be passed
		/// the WorldCoordinates and the deltaMatrix everytime a transform operation ensues.
		/// </param>
		public PromptDragOptions(SelectionSet selection, string messageAndKeywords, string globalKeywords, DragCallback callback)
			: base(messageAndKeywords, globalKeywords)
		{
			CommonInit(selection, callback);
		}

		/// <summary>
		/// Creates a new options object initialized with the specified
		/// SelectionSet, message & callback.
		/// </summary>
		/// <param name="selection">
		/// The SelectionSet whose objects would be passed to the provided callback.
		/// </param>
		/// <param name="message">
		/// The message accompanying the prompt.
		/// </param>
		/// <param name="callback">
		/// A .NET delegate function that will have to be passed
		/// the WorldCoordinates and the deltaMatrix everytime a transform operation ensues.
		/// </param>
		public PromptDragOptions(SelectionSet selection, string message, DragCallback callback)
			: base(message)
		{
			CommonInit(selection, callback);
		}

		/// <summary>
		/// Specifies whether the
		/// user is allowed to supply no values.
		/// </summary>
		public bool AllowNone
		{
			[ return: MarshalAs(UnmanagedType.U1) ]
			get { return base.AllowNone; }
			[ param: MarshalAs(UnmanagedType.U1) ]
			set { base.AllowNone = value; }
		}

		/// <summary>
		/// Specifies whether the
		/// user is allowed - in addition to choosing among the keywords - to enter
		/// arbitrary input that does not directly match a keyword.
		/// If true, then the user can also enter arbitrary input that does not exactly match any
		/// keyword in the string.
		/// </summary>
		public bool AllowArbitraryInput
		{
			[ return: MarshalAs(UnmanagedType.U1) ]
			get { return base.AllowArbitraryInput; }
			[ param: MarshalAs(UnmanagedType.U1) ]
			set { base.AllowArbitraryInput = value; }
		}

		/// <summary>
		/// Gets the SelectionSet ised by the PromptDragOptions.
		/// </summary>
		public SelectionSet Selection
		{
			get { return m_selection; }
		}

		/// <summary>
		/// Gets or sets the DragCallback used by the PromptDragOptions.
		/// </summary>
		public DragCallback Callback
		{
			get { return m_callback; }
			// Unlike the constructors, this setter accepts null without a check.
			set { m_callback = value; }
		}

		/// <summary>
		/// Gets or sets the cursor shape to be used during a PromptDragOptions call.
		/// </summary>
		public DragCursor Cursor
		{
			get { return m_cursor; }
			set { m_cursor = value; }
		}
	}
}
