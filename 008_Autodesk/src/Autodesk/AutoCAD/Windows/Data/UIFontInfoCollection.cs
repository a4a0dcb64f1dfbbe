/*
 * Holds an observable list of UIFontInfo objects that can be reloaded and disposed.
 * resetFontCollection empties the list before handing it to Module1.LoadFonts, so each reload
 * starts from an empty list.
 */
using System;
using System.Runtime.InteropServices;
using System.Reflection;
using System.Collections.ObjectModel;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.Windows.Data
{
    [global::System.Reflection.DefaultMember("Item")]
    internal partial class UIFontInfoCollection : ObservableCollection<UIFontInfo>, IDisposable
    {
        private unsafe FontObserver* mpReactor;

        private unsafe void ReleaseResources()
        {
            this.opy();
        }

        internal void resetFontCollection()
        {
            this.Clear();
            Module1.LoadFonts(this);
        }

        /// <summary>
        /// Both branches end up calling opy(); the disposing path reaches it through
        /// ReleaseResources.
        /// </summary>
        protected virtual void Dispose([global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                this.ReleaseResources();
            }
            else
            {
                this.opy();
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            // Tells the GC not to call a finalizer for this object, because cleanup has already
            // run.
            GC.SuppressFinalize(this);
            // Keeps the object reachable until Dispose returns.
            GC.KeepAlive(this);
        }
    }
}
