using System;

namespace Autodesk.AutoCAD.Internal.Reactors
{
    /// <summary>
    /// The ApplicationMainWindowStateChangedEventArgs class defines the predefined event data for the MainWindowStateChanged event.
    /// </summary>
    public sealed partial class ApplicationMainWindowStateChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Values are implicit, so Minimize is 0, Maximize 1 and Restore 2, and reordering them
        /// changes those numbers.
        /// </summary>
        public enum StateChangeType { Minimize, Maximize, Restore };

        private StateChangeType m_changeType;
        /// <summary>
        /// The size is stored boxed as ValueType, so readers must cast it to the concrete struct
        /// they expect.
        /// </summary>
        private ValueType m_newSize;

        /// <field name="ChangeType" type="ApplicationMainWindowStateChangedEventArgs+StateChangeType">
        /// Gets the ChangeType property of the ApplicationMainWindowStateChangedEventArgs class.
        /// </field>
        public StateChangeType ChangeType
        {
            get { return m_changeType; }
        }

        /// <field name="NewSize" type="System.ValueType">
        /// Gets the NewSize property of the ApplicationMainWindowStateChangedEventArgs class.
        /// </field>
        public ValueType NewSize
        {
            get { return m_newSize; }
        }
    } // End class ApplicationMainWindowStateChangedEventArgs
}
