using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.Internal.Reactors
{
    /// <summary><para>
    /// The ViewChangeEventArgs class defines the predefined event data for the 
    /// ViewFinalChangeEventManager's SendViewFinalChange, SendViewportChanged and
    /// ViewportCycled events. 
    /// </para></summary>
    /// <remarks><para>
    /// The event data contains information about the UI elements that changed
    /// the view, for SendViewFinalChange; or about the UI element to which the user switched
    /// the viewport to, for SendViewportChanged; 
    /// </para></remarks>
    /// 

    public sealed class ViewChangeEventArgs : EventArgs
    {

        //////
        // IMPLEMENTATION
        //////

        private int m_x;
        private int m_y;

        internal ViewChangeEventArgs(int mX, int mY)
        {
            m_x = mX;
            m_y = mY;
        }

        public ViewChangeEventArgs()
        {
        }

        /// <field name="UsedX" type="int">
        /// Gets the UsedX property of the ViewChangeEventArgs class.
        /// </field>

        public int UsedX { get { return m_x; } }

        /// <field name="UsedY" type="int">
        /// Gets the UsedY property of the ViewChangeEventArgs class.
        /// </field>

        public int UsedY { get { return m_y; } }
    }

    /// <summary><para>
    /// The ViewResizeEventArgs class defines the predefined event data for the ViewportsResized event.
    /// </para><para> This event data contains the min and max location of the viewport. 
    /// </para><para> If the Split parameter is true, the sections must be resized.
    /// </para></summary>
    /// 

    public sealed class ViewResizeEventArgs : EventArgs
    {
        //////
        // IMPLEMENTATION
        //////

        private double m_sX;
        private double m_sY;

        private double m_eX;
        private double m_eY;

        private bool m_Split;

        internal ViewResizeEventArgs(float msX, float msY, float meX, float meY, Boolean mSplit)
        {
            m_sX = msX;
            m_sY = msY;

            m_eX = meX;
            m_eY = meY;

            m_Split = mSplit;
        }

        public ViewResizeEventArgs()
        {
        }

        /// <field name="UsedSX" type="double">
        /// Gets the UsedSX property of the ViewResizeEventArgs class.
        /// </field>

        public double UsedSX { get { return m_sX; } }

        /// <field name="UsedSY" type="double">
        /// Gets the UsedSY property of the ViewResizeEventArgs class.
        /// </field>

        public double UsedSY { get { return m_sY; } }

        /// <field name="UsedEX" type="double">
        /// Gets the UsedEX property of the ViewResizeEventArgs class.
        /// </field>

        public double UsedEX { get { return m_eX; } }

        /// <field name="UsedEY" type="double">
        /// Gets the UsedEY property of the ViewResizeEventArgs class.
        /// </field>

        public double UsedEY { get { return m_eY; } }

        /// <field name="UsedSplit" type="bool">
        /// Gets the UsedSplit property of the ViewResizeEventArgs class.
        /// </field>

        public bool UsedSplit { [return: MarshalAs(UnmanagedType.U1)] get { return m_Split; } }
    }

    /// <summary><para>
    /// The ViewFinalChangeEventManager class is the managed wrapper for the AcEdViewFinalChangeReactor C++ class. 
    /// </para><para>
    /// Events of interest are exposed as .NET events. 
    /// </para><para>
    /// A .NET client event handler can subscribe or unsubscribe to the events exposed by the wrapper.
    /// </para></summary>
    /// 

    public partial class ViewFinalChangeEventManager
    {
        private static ViewFinalChangeEventManager m_this;

        private unsafe AcEdViewFinalChangeReactorImpl* m_reactorImpl;

        ////////////////////////////////////

        unsafe private ViewFinalChangeEventManager()
        {
            // Starts with no native reactor; the first handler added makes one.
            m_reactorImpl = (AcEdViewFinalChangeReactorImpl*)0;
        }

        internal void FireSendViewFinalChange()
        {
            // -1 in UsedX marks a final view change rather than a viewport switch, so handlers can
            // tell the events apart by the value.
            ViewChangeEventArgs e = new ViewChangeEventArgs(-1, 0);

            // The delegate is invoked only when at least one handler is subscribed.
            m_SendViewFinalChangeEvent?.Invoke(this, e);
        }

        internal void FireSendViewportChanged(int x, int y)
        {
            ViewChangeEventArgs e = new ViewChangeEventArgs(x, y);
            m_SendViewportChangedEvent?.Invoke(this, e);
        }

         internal void FireSendViewportsResized(double sx, double sy, double ex, double ey, [MarshalAs(UnmanagedType.U1)]bool split)
         {
             // The coordinates narrow to float before being stored as double, so precision beyond
             // float is lost; 0.1 comes back as about 0.100000001.
             ViewResizeEventArgs e = new ViewResizeEventArgs((float)sx, (float)sy, (float)ex, (float)ey, split);

             m_SendViewportsResizedEvent?.Invoke(this, e);
         }


        internal void FireSendViewportCycled()
        {
            // -2 in UsedX marks a viewport cycle, which keeps it distinct from the -1 final-change
            // marker and from real coordinates.
            ViewChangeEventArgs e = new ViewChangeEventArgs(-2, 0);

            m_SendViewportCycledEvent?.Invoke(this, e);
        }

        internal unsafe ViewResizeEventHandler removeHandler(ViewResizeEventHandler internalhandler, ViewResizeEventHandler handler)
        {
            internalhandler = (ViewResizeEventHandler)Delegate.Remove(internalhandler, handler);

            // Once the last handler is gone the native viewport reactor is deleted, so later
            // events need a new reactor. m_reactorImpl is cleared after deletion, so the reactor
            // is deleted only once.
            if (internalhandler == null && m_reactorImpl != null)
            {
                Module1.MgdFinalView_deleteViewportReactor(m_reactorImpl);
                m_reactorImpl = (AcEdViewFinalChangeReactorImpl*)0;
            }

            // Keeps this instance reachable until the native call has returned.
            GC.KeepAlive(this);
            return internalhandler;
        }

        unsafe internal ViewFinalChangeEventHandler removeHandler(ViewFinalChangeEventHandler internalhandler, ViewFinalChangeEventHandler handler)
        {
            internalhandler = (ViewFinalChangeEventHandler)Delegate.Remove(internalhandler, handler);

            if (internalhandler == null && m_reactorImpl != null)
            {
                Module1.MgdFinalView_deleteViewportReactor(m_reactorImpl);
                m_reactorImpl = (AcEdViewFinalChangeReactorImpl*)0;
            }

            GC.KeepAlive(this);
            return internalhandler;
        }
        //////////////////

        //////
        // API
        //////

        /// <summary>
        /// Static method, returns the single instance of this class 
        /// </summary>

        public static ViewFinalChangeEventManager Instance()
        {
            // The lazy check is not locked, so two threads calling at once can each create an
            // instance.
            if (m_this == null)
            {
                m_this = new ViewFinalChangeEventManager();
            }

            return m_this;
        }



        public event ViewFinalChangeEventHandler SendViewFinalChange
        {
            add
            {
                m_SendViewFinalChangeEvent = addHandler(m_SendViewFinalChangeEvent, value);
            }

            remove
            {
                m_SendViewFinalChangeEvent = removeHandler(m_SendViewFinalChangeEvent, value);
            }
        }


        public event ViewFinalChangeEventHandler SendViewportChanged
        {
            add
            {
                m_SendViewportChangedEvent = addHandler(m_SendViewportChangedEvent, value);
            }

            remove
            {
                m_SendViewportChangedEvent = removeHandler(m_SendViewportChangedEvent, value);
            }
        }

        public event ViewFinalChangeEventHandler SendViewportCycled
        {
            add
            {
                m_SendViewportCycledEvent = addHandler(m_SendViewportCycledEvent, value);
            }

            remove
            {
                m_SendViewportCycledEvent = removeHandler(m_SendViewportCycledEvent, value);
            }
        }

        public event ViewResizeEventHandler SendViewportsResized
        {
            add
            {
                m_SendViewportsResizedEvent = addHandler(m_SendViewportsResizedEvent, value);
            }

            remove
            {
                m_SendViewportsResizedEvent = removeHandler(m_SendViewportsResizedEvent, value);
            }
        }

        //////////
        //
        // Data
        //
        /////////
        private ViewFinalChangeEventHandler m_SendViewFinalChangeEvent;
        private ViewFinalChangeEventHandler m_SendViewportChangedEvent;
        private ViewFinalChangeEventHandler m_SendViewportCycledEvent;

        private ViewResizeEventHandler m_SendViewportsResizedEvent;
    }
}
