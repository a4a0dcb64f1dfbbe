/*
 * Forwards native live-preview context notifications to a stored managed delegate. OnNotify wraps
 * the native parameter in a LivePreviewContextParameter and invokes the callback with it, followed
 * by the stored extra parameters. Dispose and finalization both end in Cleanup.
 */
using global::System;
using global::System.Runtime.InteropServices;

namespace Autodesk.AutoCAD.EditorInput;

public partial class LivePreviewContextProxy : IDisposable
{
	private Delegate mCallback;

	private unsafe AcMgdLivePreviewContextReactor* mpReactor;

	private object[] mParameters;

	private unsafe AcEdLivePreviewContext* mpContext;

	private void OnFinalize()
	{
		Cleanup();
	}

	internal virtual unsafe void OnNotify(AcEdLivePreviewContextParameter* parameter)
	{
		// With two stored parameters the callback receives three arguments, [context, p0, p1];
		// DynamicInvoke throws if the delegate's parameter count does not match.
		object[] array = new object[mParameters.Length + 1];
		LivePreviewContextParameter livePreviewContextParameter = new LivePreviewContextParameter(parameter);
		array[0] = livePreviewContextParameter;
		for (int i = 0; i < mParameters.Length; i++)
		{
			array[i + 1] = mParameters[i];
		}
		mCallback.DynamicInvoke(array);
		GC.KeepAlive(this);
	}

	protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
	{
		if (disposing)
		{
			Cleanup();
			return;
		}
		Cleanup();
	}

	public void Dispose()
	{
		Dispose(disposing: true);
		GC.SuppressFinalize(this);
		GC.KeepAlive(this);
	}
}
