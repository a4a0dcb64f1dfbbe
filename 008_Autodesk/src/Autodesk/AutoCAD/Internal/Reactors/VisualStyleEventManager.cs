/*
 * Lazily created singleton that relays native visual-style object and dictionary notifications to
 * .NET handlers. Each of the two events is gated by its own native reactor pointer. Handlers are
 * combined into or removed from the matching delegate field only while that pointer is non-null.
 * While it is null, add and remove leave the handler list as it was. The Fire methods call the
 * current list with the manager as the only argument. Dispose(true) hands teardown to Cleanup.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.GraphicsInterface;

namespace Autodesk.AutoCAD.Internal.Reactors
{
    public partial class VisualStyleEventManager : IDisposable
    {
        /// <summary>
        /// Shared instance, set by Instance on its first call.
        /// </summary>
        private static VisualStyleEventManager mThis;

        /// <summary>
        /// A null reactor pointer makes its event ignore both subscribe and unsubscribe requests.
        /// </summary>
        private unsafe AcVsESWObjectReactor* mpVSObjectReactor;
        private unsafe AcVsESWDictionaryReactor* mpVSDictionaryReactor;

        /// <summary>
        /// Multicast list for object events. It is null while no handler is subscribed.
        /// </summary>
        private VsESWObjectEventHandler mVisualStyleOjbectEvent;

        private VsESWDictionaryEventHandler mVisualStyleDictionaryEvent;

        /// <summary>
        /// The null check lets firing with no subscribers do nothing instead of throwing.
        /// </summary>
        internal void FireVisualStyleObjectEvent()
        {
            if (mVisualStyleOjbectEvent != null)
            { mVisualStyleOjbectEvent(this); }
        }

        internal void FireVisualStyleDictionaryEvent()
        {
            if (mVisualStyleDictionaryEvent != null)
            { mVisualStyleDictionaryEvent(this); }
        }

        /// <summary>
        /// Returns the combined list for the caller to store back. If there is no dictionary
        /// reactor, it returns the input unchanged. KeepAlive keeps the manager reachable until the
        /// call ends.
        /// </summary>
        unsafe
        internal VsESWDictionaryEventHandler addHandler(VsESWDictionaryEventHandler internalhandler, VsESWDictionaryEventHandler handler)
        {
            if (mpVSDictionaryReactor == null)
            {
            }
            else
            {
                internalhandler = (VsESWDictionaryEventHandler)Delegate.Combine(internalhandler, handler);
                GC.KeepAlive(this);
            }
            return internalhandler;
        }

        /// <summary>
        /// Same as the dictionary overload, but gated by the object reactor pointer.
        /// </summary>
        unsafe
        internal VsESWObjectEventHandler addHandler(VsESWObjectEventHandler internalhandler, VsESWObjectEventHandler handler)
        {
            if (mpVSObjectReactor == null)
            {
            }
            else
            {
                internalhandler = (VsESWObjectEventHandler)Delegate.Combine(internalhandler, handler);
                GC.KeepAlive(this);
            }
            return internalhandler;
        }

        /// <summary>
        /// Delegate.Remove yields null once the last handler is gone. Removing a handler that is
        /// not in the list returns the list unchanged.
        /// </summary>
        unsafe
        internal VsESWDictionaryEventHandler removeHandler(VsESWDictionaryEventHandler internalhandler, VsESWDictionaryEventHandler handler)
        {
            if (mpVSDictionaryReactor == null)
            {
            }
            else
            {
                internalhandler = (VsESWDictionaryEventHandler)Delegate.Remove(internalhandler, handler);
                GC.KeepAlive(this);
            }
            return internalhandler;
        }

        /// <summary>
        /// Same as the dictionary overload, but gated by the object reactor pointer.
        /// </summary>
        unsafe
        internal VsESWObjectEventHandler removeHandler(VsESWObjectEventHandler internalhandler, VsESWObjectEventHandler handler)
        {
            if (mpVSObjectReactor == null)
            {
            }
            else
            {
                internalhandler = (VsESWObjectEventHandler)Delegate.Remove(internalhandler, handler);
                GC.KeepAlive(this);
            }
            return internalhandler;
        }

        /// <summary>
        /// The Instance method is the preferred way to create an instance of the VisualStyleEventManager object.
        /// Use this method to avoid potential multiple reactors instances attached to a drawing database.
        /// </summary>
        /// <returns> 
        /// It either returns the current instance,
        /// or, when being invoked the first time, it creates a new VisualStyleEventManager instance.
        /// </returns>

        public static VisualStyleEventManager Instance()
        {
            // Created on first use. Later calls return the same object, so all subscribers share
            // one pair of reactor pointers.
            if (mThis == null)
            {
                mThis = new VisualStyleEventManager();
            }

            return mThis;
        }

        //! A VS Object Events
        public unsafe event VsESWObjectEventHandler VisualStyleObjectEvent
        {
            add
            {
                // The accessor works on a local copy and writes it back, so the field is left
                // unchanged when the reactor is null.
                VsESWObjectEventHandler eventhandler = mVisualStyleOjbectEvent;

                if (mpVSObjectReactor == null)
                {
                }
                else
                {
                    eventhandler = (VsESWObjectEventHandler)Delegate.Combine(eventhandler, value);
                    GC.KeepAlive(this);
                }
                mVisualStyleOjbectEvent = eventhandler;
            }

            remove
            {
                // If value was never subscribed, the written-back list is unchanged.
                VsESWObjectEventHandler eventhandler = mVisualStyleOjbectEvent;

                if (mpVSObjectReactor == null)
                {
                }
                else
                {
                    eventhandler = (VsESWObjectEventHandler)Delegate.Remove(eventhandler, value);
                    GC.KeepAlive(this);
                }
                mVisualStyleOjbectEvent = eventhandler;
            }
        }

        //! A VS Dictionary Events
        public unsafe event VsESWDictionaryEventHandler VisualStyleDictionaryEvent
        {
            add
            {
                // Same copy-and-write-back pattern as the object event, gated by the dictionary
                // reactor.
                VsESWDictionaryEventHandler eventhandler = mVisualStyleDictionaryEvent;

                if (mpVSDictionaryReactor == null)
                {
                }
                else
                {
                    eventhandler = (VsESWDictionaryEventHandler)Delegate.Combine(eventhandler, value);
                    GC.KeepAlive(this);
                }
                mVisualStyleDictionaryEvent = eventhandler;
            }

            remove
            {
                VsESWDictionaryEventHandler eventhandler = mVisualStyleDictionaryEvent;

                if (mpVSDictionaryReactor == null)
                {
                }
                else
                {
                    eventhandler = (VsESWDictionaryEventHandler)Delegate.Remove(eventhandler, value);
                    GC.KeepAlive(this);
                }
                mVisualStyleDictionaryEvent = eventhandler;
            }
        }

        // ----- IDisposable implementation -----
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // The disposing == false path does nothing, so Cleanup runs only on explicit disposal.
            if (disposing == true)
            {
                Cleanup();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
            // Keeps the instance reachable until the suppression call has finished.
            GC.KeepAlive(this);
        }
    }
}
