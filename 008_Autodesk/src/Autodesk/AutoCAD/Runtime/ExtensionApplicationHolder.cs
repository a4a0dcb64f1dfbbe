/*
 * Releases every object in commandClasses_, whatever bDisposing says, before the base holder
 * disposes itself.
 */
using System;
using System.Collections;

namespace Autodesk.AutoCAD.Runtime
{
    using System.Runtime.InteropServices;
    using Autodesk.AutoCAD.Interop;
    using Autodesk.AutoCAD.Interop.Common;
    using Autodesk.AutoCAD.DatabaseServices;

    internal class
    AutoCADApplicationHolder : ExtensionApplicationHolder
    {
        private ArrayList commandClasses_;

        public override void
        Dispose([MarshalAs(UnmanagedType.U1)] bool bDisposing)
        {
            // Each element must implement IDisposable; any other element makes the cast throw, and
            // base.Dispose is then not reached.
            IEnumerator e = commandClasses_.GetEnumerator();
            while (e.MoveNext())
            {
                ((IDisposable)e.Current).Dispose();
            }

            base.Dispose(bDisposing);
        }
    }
}
