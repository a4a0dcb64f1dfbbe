using System;
using Autodesk.AutoCAD.Windows;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.EditorInput;
using System.Drawing;

namespace Autodesk.AutoCAD.Internal.PreviousInput
{
    /// <summary>
    /// Event Argument for GetPoint, GetAngle, and GetDistanc
    /// </summary>
    public class GetInputEventArgs : EventArgs
    {
        private InputModes m_inputmode;
        private object m_value;
        private PromptStatus m_returnStatus;

        /// <summary>
        /// Mode and status come in the order of the constructor's parameters, unlike the field
        /// order.
        /// </summary>
        internal GetInputEventArgs(InputModes inputmode, PromptStatus returnStatus, object value)
        {
            m_inputmode = inputmode;
            m_value = value;
            m_returnStatus = returnStatus;
        }

        protected GetInputEventArgs()
        {

        }

        /// <summary>
        /// Retrieves input mode for which i.e. GetPoint, GetDistance or, GetAngle
        /// </summary>
        public InputModes Mode{get{return m_inputmode;}}

        /// <summary>
        /// Retrieves the returnValue(Possible Values Point Angel, or distance, etc)
        /// </summary>
        public object Value{get{return m_value;}}

        public PromptStatus ReturnStatus { get { return m_returnStatus; } }
    }
    /// <summary>
    /// Event Argument for Command Line String Input.
    /// </summary>
    public sealed class InputStringEventArgs : EventArgs
    {
        private string m_value;
        /// <summary>
        /// The input mode is accepted but never stored; only the string is kept.
        /// </summary>
        internal InputStringEventArgs(InputModes inputmode, string value)
        {
            m_value = value;
        }
        private InputStringEventArgs()
        {

        }
        /// <summary>
        /// Retrieves input string
        /// </summary>
        public string Value{get{return m_value;}}
    }
}
