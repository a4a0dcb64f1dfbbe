/*
 * Passes database object and dictionary modification notifications to managed subscribers. Each
 * event is backed by its own native reactor pointer, and both subscribing and unsubscribing throw
 * InvalidOperationException while that pointer is null. The internal Fire methods raise an event
 * only when its reactor exists and it has handlers. Dispose releases the reactors through
 * ReleaseReactors.
 */
using System;
using Autodesk.AutoCAD.Internal;
using Autodesk.AutoCAD.DatabaseServices;
using System.Security;

using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.PlottingServices;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Windows;
using Autodesk.Windows;

namespace Autodesk.AutoCAD.Internal.Reactors
{
    public partial class DictionaryEventManager : IDisposable
    {
        /// <summary>
        /// Both reactor pointers start null. The matching event cannot be subscribed to until the
        /// pointer is set.
        /// </summary>
        unsafe private AcMgdDictionaryReactor* mpObjectReactor = null;
        unsafe private AcMgdDictionaryReactor* mpDictionaryReactor = null;
        private EventHandler mDbOjbectModifiedEvent = null;
        private EventHandler mDbDictionaryModifiedEvent = null;
        /// <summary>
        /// Exposed through Enabled. It starts false, and no member here changes it.
        /// </summary>
        private bool mbEnabled = false;

        /// <summary>
        /// Raises ObjectModified with EventArgs.Empty. This happens only when the object reactor
        /// exists and at least one handler is attached; otherwise the call does nothing.
        /// </summary>
        unsafe internal void FireObjectModifiedEvent()
        {
            if (mpObjectReactor != null)
            {
                if (mDbOjbectModifiedEvent != null)
                    mDbOjbectModifiedEvent(this, EventArgs.Empty);
            }
        }

        unsafe internal void FireDictionaryModifiedEvent()
        {
            if (mpDictionaryReactor != null)
            {
                if (mDbDictionaryModifiedEvent != null)
                    mDbDictionaryModifiedEvent(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Returns the combined delegate for the caller to store. Adding the same handler twice
        /// makes it run twice per event.
        /// </summary>
        internal EventHandler addHandler(EventHandler internalhandler,
                                                    EventHandler handler)
        {
            internalhandler += handler;

            GC.KeepAlive(this);
            return internalhandler;
        }
        /// <summary>
        /// Removes the last matching occurrence of the handler. It returns null once the list is
        /// empty, and returns the list unchanged if the handler was not found.
        /// </summary>
        internal EventHandler removeHandler(EventHandler internalhandler,
                                                    EventHandler handler)
        {
            internalhandler -= handler;

            GC.KeepAlive(this);
            return internalhandler;
        }

        public bool Enabled
        {
            get
            {
                return mbEnabled;
            }
        }
        /// <summary>
        /// Both accessors check the reactor first, so even removing a handler throws when no object
        /// reactor exists.
        /// </summary>
        public event EventHandler ObjectModified
        {
            add { unsafe { if (mpObjectReactor == null) throw new InvalidOperationException("Object Reactor is not initialized"); mDbOjbectModifiedEvent = addHandler(mDbOjbectModifiedEvent, value); } }
            remove { unsafe { if (mpObjectReactor == null) throw new InvalidOperationException("Object Reactor is not initialized"); mDbOjbectModifiedEvent = removeHandler(mDbOjbectModifiedEvent, value); } }
        }

        public event EventHandler DictionaryModified
        {
            add { unsafe { if (mpDictionaryReactor == null) throw new InvalidOperationException("Dictionary Reactor is not initialized"); mDbDictionaryModifiedEvent = addHandler(mDbDictionaryModifiedEvent, value); } }
            remove { unsafe { if (mpDictionaryReactor == null) throw new InvalidOperationException("Dictionary Reactor is not initialized"); mDbDictionaryModifiedEvent = removeHandler(mDbDictionaryModifiedEvent, value); } }
        }

        /// <summary>
        /// Only the disposing path does work. When called with false, the reactors are left
        /// untouched.
        /// </summary>
        unsafe protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                ReleaseReactors();
                return;
            }
        }

        /// <summary>
        /// Releases the reactors and then suppresses finalization, so a finalizer will not run for
        /// this instance afterwards.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
    }

}
