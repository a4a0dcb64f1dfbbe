/*
 * Lazily created single instance that holds one data object and a multicast test handler. Callers
 * set Data, then FireIPETestingHandler wraps the current data in an IPETestingEventArgs and
 * invokes every subscribed handler, with the wrapper as sender.
 */
using System;
namespace Autodesk.AutoCAD.Internal
{
	public class IPETestingEventArgs : EventArgs
	{
		private object mData;

		public object Data => mData;

		public IPETestingEventArgs(object data)
		{
			mData = data;
		}
	}
	public class IPETestingWrapper
	{
		private static IPETestingWrapper mInstance;

		/// <summary>
		/// Can only be written, through Data, and is read only when the event fires, so handlers
		/// see the last value set, or null if none was set.
		/// </summary>
		private object mData;

		private IPETestingHandler mIPETestingHandler;

		public static IPETestingWrapper IPETestingManager
		{
			get
			{
				if (mInstance == null)
				{
					mInstance = new IPETestingWrapper();
				}
				return mInstance;
			}
		}

		public object Data
		{
			set
			{
				mData = value;
			}
		}

		public unsafe event IPETestingHandler IPETest
		{
			add
			{
				mIPETestingHandler = (IPETestingHandler)Delegate.Combine(mIPETestingHandler, value);
				GC.KeepAlive(this);
			}
			remove
			{
				// Every removal first passes two zeros to the native callback registration,
				// however many handlers remain.
				NativeMethods.acedRegisterIPETestingCallBack(0L, 0L);
				mIPETestingHandler = (IPETestingHandler)Delegate.Remove(mIPETestingHandler, value);
				GC.KeepAlive(this);
			}
		}

		public unsafe void FireIPETestingHandler()
		{
			// With no subscribers nothing happens and no event args are allocated.
			if (mIPETestingHandler != null)
			{
				IPETestingEventArgs e = new IPETestingEventArgs(mData);
				mIPETestingHandler(this, e);
			}
		}

		private IPETestingWrapper()
		{
			mInstance = null;
			mIPETestingHandler = null;
			mData = null;
		}
	}
}
