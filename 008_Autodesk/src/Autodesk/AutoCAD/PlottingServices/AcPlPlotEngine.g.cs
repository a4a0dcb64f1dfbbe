using System;
using Autodesk.AutoCAD.Runtime;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace Autodesk.AutoCAD.PlottingServices
{
    /// <summary>
    ///<para>
    ///Models the plot engine and provides its interface to the plot application.
    ///</para>
    ///</summary>
    [Autodesk.AutoCAD.Runtime.Wrapper("AcPlPlotEngine")]
    public sealed partial class PlotEngine : Autodesk.AutoCAD.Runtime.DisposableWrapper
    {
        #region Methods
        internal unsafe AcPlPlotEngine* GetImpObj()
        {
            return (AcPlPlotEngine*)(this.UnmanagedObject.ToPointer());
        }

        internal PlotEngine(IntPtr unmanagedPointer, [MarshalAs(UnmanagedType.U1)] bool autoDelete) : base(unmanagedPointer, autoDelete)
        {
        }

        /// <summary>
        ///<para>
        ///Destroys a PlotEngine
        ///</para>
        ///<para>
        ///After calling you should reset the objects local
        ///reference to this object to zero to ensure
        ///that no further operation are performed on it.
        ///</para>
        ///</summary>
        public void Destroy()
        {
            if (this != null)
            {
                ((IDisposable) this).Dispose();
            }
        }
        #endregion
    }
}
