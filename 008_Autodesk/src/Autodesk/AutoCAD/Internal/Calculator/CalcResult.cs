namespace Autodesk.AutoCAD.Internal.Calculator
{
    /// <summary>
    /// What an interactive calculator function gave back: its value, or none when it was cancelled.
    /// </summary>
    public class CalcResult
    {
        public CalcResult(CalcValueType value)
        {
            Value = value;
        }

        public CalcValueType Value { get; }
    }
}

namespace Autodesk.AutoCAD.Internal.Calculator
{
    public partial class CalcEngine
    {
        /// <summary>
        /// Wraps the native evaluator; autoDelete is passed on, and DeleteUnmanagedObject deletes nothing.
        /// </summary>
        internal CalcEngine(System.IntPtr unmanagedPointer, bool autoDelete)
            : base(unmanagedPointer, autoDelete)
        {
        }
    }
}
