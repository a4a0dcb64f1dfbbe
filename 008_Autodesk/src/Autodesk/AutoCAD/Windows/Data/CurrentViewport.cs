/*
 * Exposes the current viewport's camera location, view center and state flags as properties, and
 * notifies listeners through PropertyChanged whenever RaisePropertyChanged is called with a
 * property name. The two point setters do nothing in paper space or on a locked viewport.
 * Otherwise they pass the point to UpdateView, whose bool argument selects camera (true) or center
 * (false), mirroring GetCurrentLocation in the getters. Dispose releases the navigation view.
 */
using System.ComponentModel;

using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
namespace Autodesk.AutoCAD.Windows.Data
{
	public unsafe partial class CurrentViewport : INotifyPropertyChanged, IDisposable
	{
		private PropertyChangedEventHandler propertyChangedHandler;
		private ViewportReactor* mpReactor;

		public virtual event PropertyChangedEventHandler PropertyChanged
		{
			// Synchronized locks the instance around each add and remove, so concurrent
			// subscribers cannot lose a Combine or Remove.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { propertyChangedHandler = (PropertyChangedEventHandler)Delegate.Combine(propertyChangedHandler, value); }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { propertyChangedHandler = (PropertyChangedEventHandler)Delegate.Remove(propertyChangedHandler, value); }
		}

		protected virtual void raise_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Copying to a local means a handler removed on another thread after the null check is
			// still a non-null delegate when invoked.
			PropertyChangedEventHandler handler = propertyChangedHandler;
			if (handler != null)
			{
				handler(sender, e);
			}
		}

		public Point3d CameraLocation
		{
			get { return GetCurrentLocation(true); }
			set { if (!IsPaperSpace() && !IsViewportLocked()) { UpdateView(true, value); } }
		}
		public Point3d ViewCenter
		{
			get { return GetCurrentLocation(false); }
			set { if (!IsPaperSpace() && !IsViewportLocked()) { UpdateView(false, value); } }
		}
		public ObjectId ViewId
		{
			get { return new ObjectId(); }
			set { }
		}
		public bool IsViewCubeVisible
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get { return !IsPaperSpace(); }
		}
		public bool IsViewPortUnLocked
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get { return !IsViewportLocked(); }
		}
		public bool IsActive
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get { return IsActiveViewport(IsInPaperSpace()); }
		}
		public bool IsVS2dType
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get { return GetViewTypeCode() == ErrorStatus.ViewportViewW; }
		}

		internal void RaisePropertyChanged(string name)
		{
			raise_PropertyChanged(this, new PropertyChangedEventArgs(name));
		}

		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			// Only a call with true releases the navigation view; any call with false does
			// nothing.
			if (disposing)
			{
				DisposeNavView();
			}
		}
		public void Dispose()
		{
			Dispose(true);
			// Tells the runtime not to finalize this object once it has been disposed explicitly.
			System.GC.SuppressFinalize(this);
		}
	}
}
