/*
 * Reports objects found to differ between drawings. OnDiffDetected packs the drawing id, a pointer
 * to the object's handle and the change type into ObjectDiffEventArgs. It then calls every handler
 * held in m_ObjectDiffEvent, which the ObjectDiffEvent accessors add to and remove from.
 */
using System;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Windows;


namespace Autodesk.AutoCAD.Internal
{
    /// <summary>
    /// Outcomes a comparison can report; the values follow declaration order, starting at zero.
    /// </summary>
    public enum CompareReturnStatus
    {
        UnableToCompare,
        HistoryCompare,
        RawBinaryCompare,
    };

    public delegate void ObjectDiffEventHandler(object sender, ObjectDiffEventArgs e);

    public partial class ObjectDiffEventArgs : EventArgs
    {
        private Handle m_Handle;
        public Handle ObjHandle
        {
            get { return m_Handle; }
        }

        private int m_drawingId;
        public int DrawingId
        {
            get { return m_drawingId; }
        }

        private int m_changeType;
        public int ChangeType
        {
            get { return m_changeType; }
        }
    }

    public class DrawingCompare
    {
        /// <summary>
        /// Public, so callers can also combine or invoke handlers directly without going through
        /// the event accessors.
        /// </summary>
        public ObjectDiffEventHandler m_ObjectDiffEvent;

        unsafe public void OnDiffDetected(int drawingId, ulong* handle, int changeType)
        {
            ObjectDiffEventArgs args =
                new ObjectDiffEventArgs(drawingId, handle, changeType);
            m_ObjectDiffEvent(this, args);
        }

        public event ObjectDiffEventHandler ObjectDiffEvent
        {
            add { m_ObjectDiffEvent += value; }
            remove { m_ObjectDiffEvent -= value; }
        }
    }
}
