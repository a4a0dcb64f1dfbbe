/*
 * Wraps a native document pointer and exposes command-line and input activity as fifteen .NET
 * events plus a few read-only queries. Each event has its own add and remove accessors. Adding the
 * first handler to an empty delegate field calls reactorAddRef with that event's own ReactorFlags
 * value, and removing the last handler calls reactorRelease with the same value, so a flag is
 * requested only while its event has subscribers. The internal Fire methods raise the events, each
 * checking its field for null and passing this instance as sender. The properties and
 * EnableSsGetFilter look up a monitor through Module1.krr from the stored pointer, and do nothing
 * or return an empty string when that lookup yields null.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

namespace Autodesk.AutoCAD.Internal.PreviousInput
{
    #region class CommandLineMonitor

    public partial class CommandLineMonitor
    {
        /// <summary>
        /// Native document pointer given to the constructor. Every monitor lookup below passes it
        /// to Module1.krr, and documentPtr returns it as is.
        /// </summary>
        private unsafe AcApDocument* m_pDoc;
        private unsafe AcPiMonitorReactorImpl* m_reactorImpl;

        /// <summary>
        /// Returns the stored pointer without any check. It is null only if the constructor
        /// received a null pointer.
        /// </summary>
        internal unsafe AcApDocument* documentPtr()
        {
            return m_pDoc;
        }

        /// <summary>
        /// Internal, so code outside this assembly gets instances rather than building them. All
        /// fifteen event fields start at their default of null, so no reactor flag has been
        /// requested yet.
        /// </summary>
        internal unsafe CommandLineMonitor(AcApDocument* pDoc)
        {
            m_reactorImpl = (AcPiMonitorReactorImpl*)0;
            m_pDoc = pDoc;
        }

        /// <summary>
        /// Defines an event that is fired when a user-specified command will start execution.
        /// </summary>
        public event InputStringEventHandler CommandWillStart
        {
            // The null test must run before Delegate.Combine, because once the handler is combined
            // the field is no longer null and the first-subscriber case would be missed. Example:
            // with no handlers, adding A calls reactorAddRef once. Adding B afterwards only
            // extends the list.
            add
            {
                if (m_pCommandWillStartEvent == null)
                    reactorAddRef(AcPiMonitorReactorImpl.ReactorFlags.kCommandWillStartReactors);

                m_pCommandWillStartEvent = (InputStringEventHandler)Delegate.Combine(m_pCommandWillStartEvent, value);
                // GC.KeepAlive keeps this instance reachable until the accessor has finished,
                // including the reactor call made above it.
                GC.KeepAlive(this);
            }

            remove
            {
                // Removal comes first and the null test after, so reactorRelease runs only when
                // this removal has just emptied the list. Example: with handlers A and B, removing
                // A leaves B and calls nothing. Removing B then empties the field and releases the
                // flag. Removing A again while B remains changes nothing, because Delegate.Remove
                // leaves a list unchanged when the handler is not in it.
                m_pCommandWillStartEvent = (InputStringEventHandler)Delegate.Remove(m_pCommandWillStartEvent, value);
                if (m_pCommandWillStartEvent == null)
                    reactorRelease(AcPiMonitorReactorImpl.ReactorFlags.kCommandWillStartReactors);
            }
        }

        /// <summary>
        /// Hands the caller's arguments to every CommandWillStart subscriber unchanged, with this
        /// monitor as sender. When no handler is attached it returns without effect.
        /// </summary>
        internal virtual void FireCommandWillStart(InputStringEventArgs e)
        {
            if (m_pCommandWillStartEvent != null)
                m_pCommandWillStartEvent(this, e);
        }

        /// <summary>
        /// Defines an event that is fired when a user-specified command ends.
        /// </summary>
        public event InputStringEventHandler CommandEnded
        {
            // Uses the same first-subscriber rule, keyed to kCommandEndedReactors. Each event
            // tracks its own flag, so subscribing here does not change the state of any other
            // event's flag.
            add
            {
                if (m_pCommandEndedEvent == null)
                    reactorAddRef(AcPiMonitorReactorImpl.ReactorFlags.kCommandEndedReactors);

                m_pCommandEndedEvent = (InputStringEventHandler)Delegate.Combine(m_pCommandEndedEvent, value);
                GC.KeepAlive(this);
            }

            remove
            {
                m_pCommandEndedEvent = (InputStringEventHandler)Delegate.Remove(m_pCommandEndedEvent, value);
                if (m_pCommandEndedEvent == null)
                    reactorRelease(AcPiMonitorReactorImpl.ReactorFlags.kCommandEndedReactors);
            }
        }

        /// <summary>
        /// Passes the caller's InputStringEventArgs straight through to CommandEnded subscribers.
        /// </summary>
        internal virtual void FireCommandEnded(InputStringEventArgs e)
        {
            if (m_pCommandEndedEvent != null)
                m_pCommandEndedEvent(this, e);
        }

        /// <summary>
        /// Defines an event that is fired when an unknown command is encountered at the command line.
        /// </summary>
        public event InputStringEventHandler UnknownCmd
        {
            // The public name UnknownCmd differs from its backing field m_pUnknownCommandEvent and
            // its flag kUnknownCommandReactors. The add/remove pairing is otherwise identical to
            // the events above.
            add
            {
                if (m_pUnknownCommandEvent == null)
                    reactorAddRef(AcPiMonitorReactorImpl.ReactorFlags.kUnknownCommandReactors);

                m_pUnknownCommandEvent = (InputStringEventHandler)Delegate.Combine(m_pUnknownCommandEvent, value);
                GC.KeepAlive(this);
            }

            remove
            {
                m_pUnknownCommandEvent = (InputStringEventHandler)Delegate.Remove(m_pUnknownCommandEvent, value);
                if (m_pUnknownCommandEvent == null)
                    reactorRelease(AcPiMonitorReactorImpl.ReactorFlags.kUnknownCommandReactors);
            }
        }

        /// <summary>
        /// Raises UnknownCmd with the arguments the caller built.
        /// </summary>
        internal virtual void FireUnknownCommand(InputStringEventArgs e)
        {
            if (m_pUnknownCommandEvent != null)
                m_pUnknownCommandEvent(this, e);
        }

        /// <summary>
        /// Defines an event that is fired before the start of a selection operation.
        /// </summary>
        public event SelectEventHandler SelectWillStart
        {
            // SelectWillStart uses SelectEventHandler, whereas the matching SelectEnded uses
            // GetInputEventHandler, so the two need handlers of different delegate types.
            add
            {
                if (m_pSelectWillStartEvent == null)
                    reactorAddRef(AcPiMonitorReactorImpl.ReactorFlags.kSelectWillStartReactors);

                m_pSelectWillStartEvent = (SelectEventHandler)Delegate.Combine(m_pSelectWillStartEvent, value);
                GC.KeepAlive(this);
            }

            remove
            {
                m_pSelectWillStartEvent = (SelectEventHandler)Delegate.Remove(m_pSelectWillStartEvent, value);
                if (m_pSelectWillStartEvent == null)
                    reactorRelease(AcPiMonitorReactorImpl.ReactorFlags.kSelectWillStartReactors);
            }
        }

        /// <summary>
        /// Allocates a new empty EventArgs on every call, even with no subscribers, because the
        /// allocation comes before the null test. Handlers receive no selection data from it.
        /// </summary>
        internal virtual void FireSelectWillStart()
        {
            EventArgs e = new EventArgs();

            if (m_pSelectWillStartEvent != null)
                m_pSelectWillStartEvent(this, e);
        }

        /// <summary>
        /// Defines an event that is fired when a selection operation ends.
        /// </summary>
        public event GetInputEventHandler SelectEnded
        {
            // Reference counting here is keyed to kSelectEndedReactors. Its handler type matches
            // GetInput, not SelectWillStart.
            add
            {
                if (m_pSelectEndedEvent == null)
                    reactorAddRef(AcPiMonitorReactorImpl.ReactorFlags.kSelectEndedReactors);

                m_pSelectEndedEvent = (GetInputEventHandler)Delegate.Combine(m_pSelectEndedEvent, value);
                GC.KeepAlive(this);
            }

            remove
            {
                m_pSelectEndedEvent = (GetInputEventHandler)Delegate.Remove(m_pSelectEndedEvent, value);
                if (m_pSelectEndedEvent == null)
                    reactorRelease(AcPiMonitorReactorImpl.ReactorFlags.kSelectEndedReactors);
            }
        }

        /// <summary>
        /// Forwards the caller's GetInputEventArgs unchanged.
        /// </summary>
        internal virtual void FireSelectEnded(GetInputEventArgs ea)
        {
            if (m_pSelectEndedEvent != null)
                m_pSelectEndedEvent(this, ea);
        }

        /// <summary>
        /// Defines an event that is fired before a GetDistance operation starts.
        /// </summary>
        public event GetDistanceEventHandler GetDistanceWillStart
        {
            // GetDistanceWillStart and GetDistanceEnded are separate events with separate flags
            // and fields, even though they share GetDistanceEventHandler.
            add
            {
                if (m_pGetDistanceWillStartEvent == null)
                    reactorAddRef(AcPiMonitorReactorImpl.ReactorFlags.kGetDistanceWillStartReactors);

                m_pGetDistanceWillStartEvent = (GetDistanceEventHandler)Delegate.Combine(m_pGetDistanceWillStartEvent, value);
                GC.KeepAlive(this);
            }

            remove
            {
                m_pGetDistanceWillStartEvent = (GetDistanceEventHandler)Delegate.Remove(m_pGetDistanceWillStartEvent, value);
                if (m_pGetDistanceWillStartEvent == null)
                    reactorRelease(AcPiMonitorReactorImpl.ReactorFlags.kGetDistanceWillStartReactors);
            }
        }

        /// <summary>
        /// Takes no arguments and builds its own event data: mode Distance, status OK and value
        /// 0.0.
        /// </summary>
        internal virtual void FireGetDistanceWillStart()
        {
            GetInputEventArgs e = new GetInputEventArgs(InputModes.Distance, Autodesk.AutoCAD.EditorInput.PromptStatus.OK, 0.0);

            if (m_pGetDistanceWillStartEvent != null)
                m_pGetDistanceWillStartEvent(this, e);
        }

        /// <summary>
        /// Defines an event that is fired when a GetDistance operation ends.
        /// </summary>
        public event GetDistanceEventHandler GetDistanceEnded
        {
            // Same first-subscriber and last-subscriber pairing, keyed to
            // kGetDistanceEndedReactors.
            add
            {
                if (m_pGetDistanceEndedEvent == null)
                    reactorAddRef(AcPiMonitorReactorImpl.ReactorFlags.kGetDistanceEndedReactors);

                m_pGetDistanceEndedEvent = (GetDistanceEventHandler)Delegate.Combine(m_pGetDistanceEndedEvent, value);
                GC.KeepAlive(this);
            }

            remove
            {
                m_pGetDistanceEndedEvent = (GetDistanceEventHandler)Delegate.Remove(m_pGetDistanceEndedEvent, value);
                if (m_pGetDistanceEndedEvent == null)
                    reactorRelease(AcPiMonitorReactorImpl.ReactorFlags.kGetDistanceEndedReactors);
            }
        }

        /// <summary>
        /// Example: FireGetDistanceEnded(12.5) delivers arguments with mode Distance, status OK and
        /// value 12.5. The status is fixed at OK for any value passed, including zero or negative
        /// numbers.
        /// </summary>
        internal virtual void FireGetDistanceEnded(double val)
        {
            GetInputEventArgs e = new GetInputEventArgs(InputModes.Distance, Autodesk.AutoCAD.EditorInput.PromptStatus.OK, val);

            if (m_pGetDistanceEndedEvent != null)
                m_pGetDistanceEndedEvent(this, e);
        }

        /// <summary>
        /// Defines an event that is fired before a GetAngle operation starts.
        /// </summary>
        public event GetAngleEventHandler GetAngleWillStart
        {
            // Keyed to kGetAngleWillStartReactors, with its own field separate from GetAngleEnded.
            add
            {
                if (m_pGetAngleWillStartEvent == null)
                    reactorAddRef(AcPiMonitorReactorImpl.ReactorFlags.kGetAngleWillStartReactors);

                m_pGetAngleWillStartEvent = (GetAngleEventHandler)Delegate.Combine(m_pGetAngleWillStartEvent, value);
                GC.KeepAlive(this);
            }

            remove
            {
                m_pGetAngleWillStartEvent = (GetAngleEventHandler)Delegate.Remove(m_pGetAngleWillStartEvent, value);
                if (m_pGetAngleWillStartEvent == null)
                    reactorRelease(AcPiMonitorReactorImpl.ReactorFlags.kGetAngleWillStartReactors);
            }
        }

        /// <summary>
        /// Mirrors FireGetDistanceWillStart but with InputModes.Angle: mode Angle, status OK, value
        /// 0.0.
        /// </summary>
        internal virtual void FireGetAngleWillStart()
        {
            GetInputEventArgs e = new GetInputEventArgs(InputModes.Angle, Autodesk.AutoCAD.EditorInput.PromptStatus.OK, 0.0);

            if (m_pGetAngleWillStartEvent != null)
                m_pGetAngleWillStartEvent(this, e);
        }

        /// <summary>
        /// Defines an event that is fired when a GetAngle operation ends.
        /// </summary>
        public event GetAngleEventHandler GetAngleEnded
        {
            // Same add/remove pairing, keyed to kGetAngleEndedReactors.
            add
            {
                if (m_pGetAngleEndedEvent == null)
                    reactorAddRef(AcPiMonitorReactorImpl.ReactorFlags.kGetAngleEndedReactors);

                m_pGetAngleEndedEvent = (GetAngleEventHandler)Delegate.Combine(m_pGetAngleEndedEvent, value);
                GC.KeepAlive(this);
            }

            remove
            {
                m_pGetAngleEndedEvent = (GetAngleEventHandler)Delegate.Remove(m_pGetAngleEndedEvent, value);
                if (m_pGetAngleEndedEvent == null)
                    reactorRelease(AcPiMonitorReactorImpl.ReactorFlags.kGetAngleEndedReactors);
            }
        }

        /// <summary>
        /// Example: FireGetAngleEnded(1.5) delivers mode Angle, status OK and value 1.5. The status
        /// is always OK here.
        /// </summary>
        internal virtual void FireGetAngleEnded(double val)
        {
            GetInputEventArgs e = new GetInputEventArgs(InputModes.Angle, Autodesk.AutoCAD.EditorInput.PromptStatus.OK, val);

            if (m_pGetAngleEndedEvent != null)
                m_pGetAngleEndedEvent(this, e);
        }

        /// <summary>
        /// Defines an event that is fired when a select operation occurs.
        /// </summary>
        public event SelectOperationEventHandler SelectOperation
        {
            // Uses the same reference-counting pattern, with its own SelectOperationEventHandler
            // type and kSelectOperationReactors flag.
            add
            {
                if (m_pSelectOperationEvent == null)
                    reactorAddRef(AcPiMonitorReactorImpl.ReactorFlags.kSelectOperationReactors);

                m_pSelectOperationEvent = (SelectOperationEventHandler)Delegate.Combine(m_pSelectOperationEvent, value);
                GC.KeepAlive(this);
            }

            remove
            {
                m_pSelectOperationEvent = (SelectOperationEventHandler)Delegate.Remove(m_pSelectOperationEvent, value);
                if (m_pSelectOperationEvent == null)
                    reactorRelease(AcPiMonitorReactorImpl.ReactorFlags.kSelectOperationReactors);
            }
        }

        /// <summary>
        /// Passes the caller's SelectOperationEventArgs through unchanged.
        /// </summary>
        internal virtual void FireSelectOperation(SelectOperationEventArgs e)
        {
            if (m_pSelectOperationEvent != null)
                m_pSelectOperationEvent(this, e);
        }

        /// <summary>
        /// Defines an event that is fired before a SSGet custom keyword callback starts.
        /// </summary>
        public event InputStringEventHandler BeginSSGetCustomKeywordCallback
        {
            // The begin and end custom keyword callback events each hold their own flag, so
            // subscribing to one does not request the other's.
            add
            {
                if (m_pBeginSSGetCustomKeywordCallbackEvent == null)
                    reactorAddRef(AcPiMonitorReactorImpl.ReactorFlags.kBeginSSGetCustomKeywordCallbackReactors);

                m_pBeginSSGetCustomKeywordCallbackEvent = (InputStringEventHandler)Delegate.Combine(m_pBeginSSGetCustomKeywordCallbackEvent, value);
                GC.KeepAlive(this);
            }

            remove
            {
                m_pBeginSSGetCustomKeywordCallbackEvent = (InputStringEventHandler)Delegate.Remove(m_pBeginSSGetCustomKeywordCallbackEvent, value);
                if (m_pBeginSSGetCustomKeywordCallbackEvent == null)
                    reactorRelease(AcPiMonitorReactorImpl.ReactorFlags.kBeginSSGetCustomKeywordCallbackReactors);
            }
        }

        /// <summary>
        /// Raises the begin event with the caller's InputStringEventArgs.
        /// </summary>
        internal virtual void FireBeginSSGetCustomKeywordCallback(InputStringEventArgs e)
        {
            if (m_pBeginSSGetCustomKeywordCallbackEvent != null)
                m_pBeginSSGetCustomKeywordCallbackEvent(this, e);
        }

        /// <summary>
        /// Defines an event that is fired after a SSGet custom keyword callback ends.
        /// </summary>
        public event InputStringEventHandler EndSSGetCustomKeywordCallback
        {
            // Keyed to kEndSSGetCustomKeywordCallbackReactors.
            add
            {
                if (m_pEndSSGetCustomKeywordCallbackEvent == null)
                    reactorAddRef(AcPiMonitorReactorImpl.ReactorFlags.kEndSSGetCustomKeywordCallbackReactors);

                m_pEndSSGetCustomKeywordCallbackEvent = (InputStringEventHandler)Delegate.Combine(m_pEndSSGetCustomKeywordCallbackEvent, value);
                GC.KeepAlive(this);
            }

            remove
            {
                m_pEndSSGetCustomKeywordCallbackEvent = (InputStringEventHandler)Delegate.Remove(m_pEndSSGetCustomKeywordCallbackEvent, value);
                if (m_pEndSSGetCustomKeywordCallbackEvent == null)
                    reactorRelease(AcPiMonitorReactorImpl.ReactorFlags.kEndSSGetCustomKeywordCallbackReactors);
            }
        }

        /// <summary>
        /// Raises the end event with the caller's InputStringEventArgs.
        /// </summary>
        internal virtual void FireEndSSGetCustomKeywordCallback(InputStringEventArgs e)
        {
            if (m_pEndSSGetCustomKeywordCallbackEvent != null)
                m_pEndSSGetCustomKeywordCallbackEvent(this, e);
        }

        /// <summary>
        /// Defines an event that is fired before a pickfirst operation begins.
        /// </summary>
        public event SelectEventHandler PickfirstWillStart
        {
            // Shares SelectEventHandler with SelectWillStart but keeps its own field and
            // kPickfirstWillStartReactors flag.
            add
            {
                if (m_pPickfirstWillStartEvent == null)
                    reactorAddRef(AcPiMonitorReactorImpl.ReactorFlags.kPickfirstWillStartReactors);

                m_pPickfirstWillStartEvent = (SelectEventHandler)Delegate.Combine(m_pPickfirstWillStartEvent, value);
                GC.KeepAlive(this);
            }

            remove
            {
                m_pPickfirstWillStartEvent = (SelectEventHandler)Delegate.Remove(m_pPickfirstWillStartEvent, value);
                if (m_pPickfirstWillStartEvent == null)
                    reactorRelease(AcPiMonitorReactorImpl.ReactorFlags.kPickfirstWillStartReactors);
            }
        }

        /// <summary>
        /// Like FireSelectWillStart, it sends a freshly allocated empty EventArgs.
        /// </summary>
        internal virtual void FirePickfirstWillStart()
        {
            EventArgs e = new EventArgs();

            if (m_pPickfirstWillStartEvent != null)
                m_pPickfirstWillStartEvent(this, e);
        }

        /// <summary>
        /// Defines an event that is fired after a pickfirst operation ends.
        /// </summary>
        public event SelectEventHandler PickfirstEnded
        {
            // Keyed to kPickfirstEndedReactors.
            add
            {
                if (m_pPickfirstEndedEvent == null)
                    reactorAddRef(AcPiMonitorReactorImpl.ReactorFlags.kPickfirstEndedReactors);

                m_pPickfirstEndedEvent = (SelectEventHandler)Delegate.Combine(m_pPickfirstEndedEvent, value);
                GC.KeepAlive(this);
            }

            remove
            {
                m_pPickfirstEndedEvent = (SelectEventHandler)Delegate.Remove(m_pPickfirstEndedEvent, value);
                if (m_pPickfirstEndedEvent == null)
                    reactorRelease(AcPiMonitorReactorImpl.ReactorFlags.kPickfirstEndedReactors);
            }
        }

        /// <summary>
        /// Sends a new empty EventArgs, allocated before the null test.
        /// </summary>
        internal virtual void FirePickfirstEnded()
        {
            EventArgs e = new EventArgs();

            if (m_pPickfirstEndedEvent != null)
                m_pPickfirstEndedEvent(this, e);
        }

        /// <summary>
        /// Defines an event that is fired when the editor requests input.
        /// </summary>
        public event GetInputEventHandler GetInput
        {
            // Keyed to kGetInputReactors. Its handler type is shared with SelectEnded, but the
            // field and flag are separate.
            add
            {
                if (m_pGetInputEvent == null)
                    reactorAddRef(AcPiMonitorReactorImpl.ReactorFlags.kGetInputReactors);

                m_pGetInputEvent = (GetInputEventHandler)Delegate.Combine(m_pGetInputEvent, value);
                GC.KeepAlive(this);
            }

            remove
            {
                m_pGetInputEvent = (GetInputEventHandler)Delegate.Remove(m_pGetInputEvent, value);
                if (m_pGetInputEvent == null)
                    reactorRelease(AcPiMonitorReactorImpl.ReactorFlags.kGetInputReactors);
            }
        }

        /// <summary>
        /// Passes the caller's GetInputEventArgs through unchanged.
        /// </summary>
        internal virtual void FireGetInput(GetInputEventArgs e)
        {
            if (m_pGetInputEvent != null)
                m_pGetInputEvent(this, e);
        }

        /// <summary>
        /// MarshalAs U1 marshals the bool as a single byte. When Module1.krr yields null for m_pDoc
        /// the call is skipped silently, and the caller gets no signal that nothing was applied.
        /// </summary>
        public unsafe void EnableSsGetFilter([MarshalAs(UnmanagedType.U1)] bool on)
        {
            AcPiMonitor* pPiMonitor;

            // false is passed as the second argument here and in both command-name properties.
            pPiMonitor = Module1.krr(m_pDoc, false);
            if (pPiMonitor != (AcPiMonitor*)0)
                Module1.nlb(pPiMonitor, on);
            GC.KeepAlive(this);
        }

        public unsafe string CurrentCommandName
        {

            get
            {
                string curCmdString;
                AcPiMonitor* pPiMonitor;
                AcPiCmdStackItem* pCmdStackItem;

                // A null monitor and a null result from nkq both end in an empty string, so
                // callers cannot tell the two cases apart.
                pPiMonitor = Module1.krr(m_pDoc, false);
                if (pPiMonitor != (AcPiMonitor*)0)
                {
                    // The result of nkq is cast to char* and read as null-terminated UTF-16 text:
                    // new string copies characters up to the first zero char.
                    pCmdStackItem = Module1.nkq(pPiMonitor);
                    if (pCmdStackItem != (AcPiCmdStackItem*)0)
                        curCmdString = new string((char*)pCmdStackItem);
                    else
                        curCmdString = "";
                }
                else
                    curCmdString = "";
                // Keeps this instance reachable until both native calls above have returned.
                GC.KeepAlive(this);
                return curCmdString;
            }
        }

        public int LastNotifiedSSGetCount
        {
            get
            {
                // Unlike the other queries, this one uses neither m_pDoc nor krr. It returns
                // whatever acedGetLastNotifiedSSLength reports, with no fallback value.
                int length = Module1.acedGetLastNotifiedSSLength();
                GC.KeepAlive(this);
                return length;
            }
        }

        public unsafe string LastCommandName
        {
            get
            {
                string commandName;
                AcPiMonitor* pPiMonitor;

                // If krr yields null the result is an empty string. Otherwise the pointer from nkn
                // goes straight into new string(char*), which also yields an empty string when
                // that pointer is null.
                pPiMonitor = Module1.krr(m_pDoc, false);
                if (pPiMonitor != (AcPiMonitor*)0)
                    commandName = new string(Module1.nkn(pPiMonitor));
                else
                    commandName = "";
                // Keeps this instance reachable until the native lookups above have completed.
                GC.KeepAlive(this);
                return commandName;
            }
        }

        /// <summary>
        /// Backing delegates, one for each of the fifteen events. A null field means the event has
        /// no subscribers. By the accessors' rule, its flag was either never requested or was
        /// released when the last handler was removed.
        /// </summary>
        private InputStringEventHandler m_pCommandWillStartEvent;
        private InputStringEventHandler m_pCommandEndedEvent;
        private InputStringEventHandler m_pUnknownCommandEvent;
        private InputStringEventHandler m_pBeginSSGetCustomKeywordCallbackEvent;
        private InputStringEventHandler m_pEndSSGetCustomKeywordCallbackEvent;
        /// <summary>
        /// SelectWillStart and both pickfirst events use SelectEventHandler. SelectEnded and
        /// GetInput use GetInputEventHandler.
        /// </summary>
        private SelectEventHandler m_pSelectWillStartEvent;
        private GetInputEventHandler m_pSelectEndedEvent;
        private SelectOperationEventHandler m_pSelectOperationEvent;
        private SelectEventHandler m_pPickfirstWillStartEvent;
        private SelectEventHandler m_pPickfirstEndedEvent;
        /// <summary>
        /// The distance and angle start/end events each have a dedicated field, so each flag is
        /// counted independently.
        /// </summary>
        private GetDistanceEventHandler m_pGetDistanceWillStartEvent;
        private GetDistanceEventHandler m_pGetDistanceEndedEvent;
        private GetAngleEventHandler m_pGetAngleWillStartEvent;
        private GetAngleEventHandler m_pGetAngleEndedEvent;
        private GetInputEventHandler m_pGetInputEvent;
    }
    #endregion
}
