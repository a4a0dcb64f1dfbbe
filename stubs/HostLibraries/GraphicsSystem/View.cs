// Stand-in for the host's graphics system (the renderer is not rebuilt): a view and a model are
// wrappers that remember what they are given, and draw nothing.
using System;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.GraphicsSystem
{
    public partial class View : DisposableWrapper
    {
        public View() { }

        protected View(IntPtr unmanagedPointer, bool autoDelete) : base(unmanagedPointer, autoDelete) { }

        public static View Create(IntPtr unmanagedPointer, bool autoDelete, bool isNative) =>
            StandIn.Native.Get(unmanagedPointer) as View ?? new View(unmanagedPointer, autoDelete);
    }

    public partial class Model : DisposableWrapper
    {
        protected Model(IntPtr unmanagedPointer, bool autoDelete) : base(unmanagedPointer, autoDelete) { }

        public static Model Create(IntPtr unmanagedPointer, bool autoDelete) =>
            StandIn.Native.Get(unmanagedPointer) as Model ?? new Model(unmanagedPointer, autoDelete);
    }
}
