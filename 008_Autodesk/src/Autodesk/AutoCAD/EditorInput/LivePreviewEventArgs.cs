using System;

namespace Autodesk.AutoCAD.EditorInput
{
	/// <summary>Arguments of the live-preview events; a handler sets AbortPreview to stop the preview.</summary>
	public sealed class LivePreviewEventArgs : EventArgs
	{
		internal LivePreviewEventArgs()
		{
		}

		internal unsafe LivePreviewEventArgs(AcApDocument* doc)
		{
		}

		public bool AbortPreview { get; set; }
	}

	public sealed partial class LivePreview
	{
		/// <summary>At the program's end the preview reactor, never set up by the stand-in, is dropped.</summary>
		internal static unsafe void Uninitialize()
		{
			mpReactor = null;
		}

		private static void AddEventHandler(ref EventHandler<LivePreviewEventArgs> source, EventHandler<LivePreviewEventArgs> target)
		{
			source = (EventHandler<LivePreviewEventArgs>)Delegate.Combine(source, target);
		}
	}

	public sealed partial class LivePreviewAction
	{
		public LivePreviewAction(Delegate method, object[] args)
		{
			mMethod = method;
			mArgs = args;
		}
	}

	public sealed partial class LivePreviewContextParameter
	{
		/// <summary>The stand-in's native context passes no parameter of its own: the preview is to be updated.</summary>
		internal unsafe LivePreviewContextParameter(AcEdLivePreviewContextParameter* parameter)
		{
			mContextType = LivePreviewContextType.UpdatePreview;
		}
	}

	public partial class LivePreviewContextProxy
	{
		private unsafe void Cleanup()
		{
			mpReactor = null;
			mpContext = null;
		}
	}
}
