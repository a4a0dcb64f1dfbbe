/*
 * Lazily created single instance that relays UI update requests to managed subscribers.
 * FireUpdateUIEvent wraps the forceUpdate flag in IPEUpdateUIEventArgs and invokes every handler
 * attached through UpdateUI.
 */
using System;
using System.Runtime.InteropServices;
namespace Autodesk.AutoCAD.Internal
{
	public class IPEWrapper
	{
		private static IPEWrapper mInstance;

		private UpdateUIEventHandler mIPEUpdateUIEventHandler;

		public static IPEWrapper IPEEventManager
		{
			get
			{
				if (mInstance == null)
				{
					mInstance = new IPEWrapper();
				}
				return mInstance;
			}
		}

		public event UpdateUIEventHandler UpdateUI
		{
			add
			{
				mIPEUpdateUIEventHandler = (UpdateUIEventHandler)Delegate.Combine(mIPEUpdateUIEventHandler, value);
				GC.KeepAlive(this);
			}
			remove
			{
				mIPEUpdateUIEventHandler = (UpdateUIEventHandler)Delegate.Remove(mIPEUpdateUIEventHandler, value);
				GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// The flag is marshaled as a one-byte boolean, and with no subscribers the call does
		/// nothing.
		/// </summary>
		public void FireUpdateUIEvent([MarshalAs(UnmanagedType.U1)] bool forceUpdate)
		{
			if (mIPEUpdateUIEventHandler != null)
			{
				IPEUpdateUIEventArgs e = new IPEUpdateUIEventArgs(forceUpdate);
				mIPEUpdateUIEventHandler(this, e);
			}
		}

		private IPEWrapper()
		{
			mInstance = null;
			mIPEUpdateUIEventHandler = null;
		}
	}
}
