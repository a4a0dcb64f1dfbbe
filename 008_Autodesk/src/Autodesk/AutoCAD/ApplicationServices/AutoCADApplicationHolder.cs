/*
 * Keeps the command classes registered for one loaded extension, so that they can be redefined
 * together or torn down together. A holder starts with an empty list, and other members add
 * `CommandClass` objects to it. `ReregCmd` asks each entry to redefine its commands. `Dispose`
 * first disposes every non-null command class and then calls `TerminateApplications`.
 */
using Autodesk.AutoCAD.Runtime;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Autodesk.AutoCAD.ApplicationServices
{
    /// <summary>
    /// AutoCAD_ApplicationHolder
    /// </summary>
    internal partial class AutoCADApplicationHolder : IDisposable
    {
        /// <summary>
        /// Owned by this holder: each entry is disposed here and nowhere else in the shown code.
        /// The list is never replaced after the constructor, so it is never null.
        /// </summary>
        private List<CommandClass> m_commandClasses;
        /// <summary>
        /// Walks the list with an explicit enumerator, which does the same as a `foreach`. Changing
        /// the list during the walk makes the enumerator throw `InvalidOperationException`. Null
        /// entries are skipped rather than disposed.
        /// </summary>
        private void DisposeCommandClasses()
        {
            using (List<CommandClass>.Enumerator enumerator = this.m_commandClasses.GetEnumerator())
            {
                if (enumerator.MoveNext())
                {
                    do
                    {
                        CommandClass current = enumerator.Current;

                        #region DISPOSE
                        if (current != null)
                        {
                            current.Dispose();
                        }
                        #endregion
                    }
                    while (enumerator.MoveNext());
                }
            }
        }

        /// <summary>
        /// ReregCmd
        /// </summary>
        public void ReregCmd()
        {
            // Calls `ReDefunEx` on every command class in list order. Unlike
            // `DisposeCommandClasses`, there is no null check, so each entry must be non-null when
            // this runs.
            using (List<CommandClass>.Enumerator enumerator = this.m_commandClasses.GetEnumerator())
            {
                if (enumerator.MoveNext())
                {
                    do
                    {
                        CommandClass current = enumerator.Current;
                        current.ReDefunEx();
                    }
                    while (enumerator.MoveNext());
                }
            }
        }

        /// <summary>
        /// AutoCAD_ApplicationHolder
        /// </summary>
        public AutoCADApplicationHolder()
        {
            // Starts with an empty list; nothing is registered until command classes are added to
            // it.
            m_commandClasses = new List<CommandClass>();
        }

        #region Dispose
        /// <summary>
        /// Dispose
        /// </summary>
        /// <param name="a">true when called from Dispose().</param>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool a)
        {
            // Command classes are disposed, then the extension applications ended, only on explicit
            // Dispose; a false argument does nothing.
            if (a)
            {
                DisposeCommandClasses();
                TerminateApplications();
            }
        }
        /// <summary>
        /// Dispose
        /// </summary>
        public void Dispose()
        {
            // `Dispose(true)` must run before `GC.SuppressFinalize`, so the command classes and
            // applications are released before finalization is turned off.
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
