/*
 * Read-only view of one live-preview context notification, exposing its context type, its value
 * and the owning LivePreview straight from private fields.
 */
using global::Autodesk.AutoCAD.Runtime;
using global::System;
using global::System.ComponentModel;
using global::System.Runtime.InteropServices;

namespace Autodesk.AutoCAD.EditorInput;

[Wrapper("AcEdLivePreviewContextParameter")]
public sealed partial class LivePreviewContextParameter
{
	private LivePreviewContextType mContextType;

	private object mContextValue;

	private LivePreview mLivePreview;

	public LivePreviewContextType Type => mContextType;

	public object Value => mContextValue;

	public LivePreview LivePreview => mLivePreview;
}
