// Stand-in for the host graphics interface's drawable: the base of every database object and of
// transients. Drawing goes through the overridable Sub* methods, as the host's does.
using System;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.GraphicsInterface
{
    [Flags]
    public enum DrawableAttributes { None = 0, IsAnEntity = 0x2000, ViewIndependentViewportDraw = 0x4000, HasAttributes = 0x8000, RegenTypeDependentGeometry = 0x10000, IsCompoundObject = 0x20000 }

    public abstract class Drawable : RXObject
    {
        protected Drawable() { }
        protected internal Drawable(IntPtr unmanagedPointer, bool autoDelete) : base(unmanagedPointer, autoDelete) { }

        public int SetAttributes(DrawableTraits traits) => SubSetAttributes(traits);
        public bool WorldDraw(WorldDraw wd) => SubWorldDraw(wd);
        public void ViewportDraw(ViewportDraw vd) => SubViewportDraw(vd);
        public int ViewportDrawLogicalFlags(ViewportDraw vd) => SubViewportDrawLogicalFlags(vd);

        protected internal virtual int SubSetAttributes(DrawableTraits traits) => 0;
        protected internal virtual bool SubWorldDraw(WorldDraw wd) => true;
        protected internal virtual void SubViewportDraw(ViewportDraw vd) { }
        protected internal virtual int SubViewportDrawLogicalFlags(ViewportDraw vd) => 0;

        public virtual bool IsPersistent => false;
        public virtual DatabaseServices.ObjectId Id => DatabaseServices.ObjectId.Null;
    }
}
