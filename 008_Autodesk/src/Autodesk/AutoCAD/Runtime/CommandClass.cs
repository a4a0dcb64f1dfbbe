/*
 * Binds managed command methods to native command callbacks. A `CommandClass` owns a list of
 * `CommandThunk` objects. Each thunk wraps one method in a Cdecl delegate, either a command or a
 * Lisp function, and hands its function pointer to native code. When native code calls the thunk,
 * the thunk routes the call back through its owning `CommandClass.Invoke`. Subclasses such as
 * `PerDocumentCommandClass` change the object the method runs on.
 */
using Autodesk.AutoCAD.Windows;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;

namespace Autodesk.AutoCAD.Runtime
{
    /// <summary>
    /// CommandClass
    /// </summary>
    internal partial class CommandClass : IDisposable
    {
        /// <summary>
        /// Thunks stay referenced here for the life of the class, which keeps their delegates
        /// reachable while native code may still call them.
        /// </summary>
        private List<CommandThunk> m_commandThunks;
        private List<string> m_commandGroups;
        unsafe private ContextMenuExtImpl* m_pContextMenu;
        unsafe public CommandClass()
        {
            this.m_commandThunks = new List<CommandThunk>();
            this.m_commandGroups = new List<string>();
            // No context menu exists until something assigns one.
            this.m_pContextMenu = null;
        }

        /// <summary>
        /// Invoke
        /// </summary>
        public virtual void Invoke(MethodInfo mi, [MarshalAs(UnmanagedType.U1)] bool bLispFunction)
        {
            // Passes null as the target object; `PerDocumentCommandClass` overrides this to pass a
            // per-document instance instead.
            InvokeWorkerWithExceptionFilter(mi, null, bLispFunction);
        }

        /// <summary>
        /// Dispose
        /// </summary>
        /// <param name="a">true when called from Dispose().</param>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool a)
        {
            if (a)
            {
                // Runs only on explicit disposal; a false argument does nothing.
                flsCommand();
            }
        }

        /// <summary>
        /// Dispose
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// CommandThunk
        /// </summary>
        protected partial class CommandThunk
        {
            /// <summary>
            /// Cdecl calling convention, so the native caller can invoke the delegate through a
            /// plain function pointer.
            /// </summary>
            [UnmanagedFunctionPointerAttribute(CallingConvention.Cdecl)]
            private delegate void CommandInvokeHandler();

            [UnmanagedFunctionPointerAttribute(CallingConvention.Cdecl)]
            private delegate int LispInvokeHandler();
            /// <summary>
            /// Shared by every thunk in the process and advanced only for Lisp thunks, so each Lisp
            /// function receives a distinct, increasing number.
            /// </summary>
            private static int    s_funcNo;
            private int           m_funcNo;
            private MethodInfo    m_method;
            private CommandClass  m_pCommandClass;
            private string        m_globalName;
            private string        m_localName;
            /// <summary>
            /// Holding the delegate in a field keeps it from being collected; the pointer from
            /// `GetFunctionAddress` is only valid while this delegate stays alive.
            /// </summary>
            private Delegate      m_invoker;
            static CommandThunk()
            {
            }

            private void Invoke()
            {
                // Every managed exception is caught here and shown in a dialog, so none propagates
                // back into the native caller.
                try
                {
                    m_pCommandClass.Invoke(m_method, false /* bLispFunction */);
                }
                catch (System.Exception ex)
                {
                    UnhandledExceptionFilter.ShowExceptionDialog(ex);
                }
            }

            /// <summary>
            /// CommandThunk
            /// </summary>
            public CommandThunk(
                    CommandClass pCommandClass,
                    string globalName,
                    string localName,
                    MethodInfo command,
                    [MarshalAs(UnmanagedType.U1)] bool lisp
                )
            {
                if (lisp)
                {
                    // Post-increment: the first Lisp thunk gets 0, the next gets 1. Non-Lisp
                    // thunks take -1 and do not advance the counter.
                    this.m_funcNo = s_funcNo++;
                }
                else
                {
                    this.m_funcNo = -1;
                }

                this.m_method = command;
                this.m_pCommandClass = pCommandClass;
                this.m_globalName = globalName;
                this.m_localName = localName;
                this.m_invoker = ((Delegate)(!lisp ?

                                            // command invoke callback
                                            new CommandInvokeHandler(this.Invoke)

                                            // lisp invoke callback
                                            : (Delegate)new LispInvokeHandler(this.InvokeLisp)));
            }

            /// <summary>
            /// GetFunctionAddress
            /// </summary>
            unsafe public void* GetFunctionAddress()
            {
                // The pointer is derived from `m_invoker`, so it must not be used once this thunk
                // can be collected.
                IntPtr intPtr = Marshal.GetFunctionPointerForDelegate(this.m_invoker);
                return intPtr.ToPointer();
            }

            /// <summary>
            /// GetFuncNo
            /// </summary>
            public short GetFuncNo()
            {
                // An unchecked cast: -1 stays -1, but a counter past 32767 would wrap to a
                // negative number.
                return (short) this.m_funcNo;
            }

            /// <summary>
            /// GetGlobalName
            /// </summary>
            public string GetGlobalName()
            {
                return this.m_globalName;
            }

            /// <summary>
            /// GetLocalName
            /// </summary>
            public string GetLocalName()
            {
                return this.m_localName;
            }
        }
    }
}
