 /*
  * Wraps a native settings object that shapes how InplaceTextEditor.Invoke opens the editor. The
  * caller creates it, sets Flags, Type, TabSupported, SimpleMText and DefinedHeight, and then
  * passes it to Invoke, which reads its native pointer. Each property reads or writes the native
  * value directly, and every setter passes its status to Interop.Check. Unlike the editor wrapper,
  * this one destroys and frees its native object in DeleteUnmanagedObject.
  */
 using System;
using System.Runtime.InteropServices;
using Autodesk.AutoCAD.Runtime;


namespace Autodesk.AutoCAD.ApplicationServices
{
    using Interop = Autodesk.AutoCAD.Runtime.Interop;
    [Wrapper("AcEdInplaceTextEditorSettings")]
    public partial class InplaceTextEditorSettings : DisposableWrapper
    {
        /// <summary>
        /// Bit values meant to be combined; for example, SelectAll | CursorAtEnd is 0x6. The Flags
        /// setter sends the combined value as a plain int, so every set bit is passed through,
        /// including bits with no name here.
        /// </summary>
        [Flags]
        public enum EditFlags
        {
            ForceOpaqueBackground = 0x1,
            SelectAll = 0x2,
            CursorAtEnd = 0x4
        }

        /// <summary>
        /// The Type setter converts these values to the native EntityType by number, so each value
        /// must match its native counterpart.
        /// </summary>
        public enum EntityType
        {
            Default = 0,
            TableCell = 1,
            MultiAttribute = 2
        }
        internal InplaceTextEditorSettings(IntPtr unmanagedPointer, bool autoDelete) : base(unmanagedPointer, autoDelete){}
        internal unsafe AcEdInplaceTextEditorSettings* GetImpObj()
        {
            var obj = UnmanagedObject.ToPointer();
            GC.KeepAlive(this);
            return (AcEdInplaceTextEditorSettings*)obj;
        }
        /// <summary>
        /// The getter casts the raw native int straight to EditFlags, so bits with no named member
        /// survive the round trip.
        /// </summary>
        public unsafe InplaceTextEditorSettings.EditFlags Flags
        {
            get
            {
                var value = InplaceTextEditorSettings_get_flag(GetImpObj());
                GC.KeepAlive(this);
                return (EditFlags)value;
            }
            set
            {
                Interop.Check(InplaceTextEditorSettings_set_flag(GetImpObj(), (int)value));
                GC.KeepAlive(this);
            }
        }
        public unsafe InplaceTextEditorSettings.EntityType Type
        {
            get
            {
                var value = InplaceTextEditorSettings_get_type(GetImpObj());
                GC.KeepAlive(this);
                return (EntityType)value;
            }
            set
            {
                Interop.Check(InplaceTextEditorSettings_set_type(GetImpObj(), (AcEdInplaceTextEditorSettings.EntityType)value));
                GC.KeepAlive(this);
            }
        }
        public unsafe bool TabSupported
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                var value = InplaceTextEditorSettings_get_tabSupported(GetImpObj());
                GC.KeepAlive(this);
                return value;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                Interop.Check(InplaceTextEditorSettings_set_tabSupported(GetImpObj(), value));
                GC.KeepAlive(this);
            }
        }
        public unsafe bool SimpleMText
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                var value = InplaceTextEditorSettings_get_simpleMText(GetImpObj());
                GC.KeepAlive(this);
                return value;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                Interop.Check(InplaceTextEditorSettings_set_simpleMText(GetImpObj(), value));
                GC.KeepAlive(this);
            }
        }
        /// <summary>
        /// The double is forwarded as is, with no managed check on sign or range.
        /// </summary>
        public unsafe double DefinedHeight
        {
            get
            {
                var value = InplaceTextEditorSettings_get_definedHeight(GetImpObj());
                GC.KeepAlive(this);
                return value;
            }
            set
            {
                Interop.Check(InplaceTextEditorSettings_set_definedHeight(GetImpObj(), value));
                GC.KeepAlive(this);
            }
        }
        /// <summary>
        /// Runs the native destructor first and then releases the memory, in that order. A null
        /// pointer skips both steps, so there is nothing to free when no native object exists.
        /// </summary>
        protected unsafe override void DeleteUnmanagedObject()
        {
            var value = GetImpObj();
            if (value != null)
            {
                InplaceTextEditorSettings_destroy(value);
                operator_delete((void*)value);
            }
            GC.KeepAlive(this);
        }
    }
}
