/*
 * Tool wraps a native AcTcTool and exposes its stock tool, tool type, flyout state, shape package
 * and current shape. Getters wrap returned native pointers in new managed objects with auto-delete
 * off. Setters and EnableFlyout pass their native result through Interop.CheckBoolean.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using Autodesk.AutoCAD.Runtime;

#nullable enable

namespace Autodesk.AutoCAD.Windows.ToolPalette {
    [Wrapper("AcTcTool")]
    public sealed partial class Tool : CatalogItem {
        internal unsafe AcTcTool* GetImpObj() {
            return (AcTcTool*)base.GetImpObj();
        }

        internal new static Tool Create(
            IntPtr unmanagedPointer, bool bAutoDelete) {
            return new Tool(unmanagedPointer, bAutoDelete);
        }

        protected Tool(IntPtr unmanagedPointer, bool autoDelete)
            : base(unmanagedPointer, autoDelete) {
        }

        /// <summary>
        /// Each read builds a new StockTool wrapper over the native pointer.
        /// </summary>
        public unsafe StockTool StockTool {
            get {
                return StockTool.Create(
                    new IntPtr(AcTcToolGetStockTool(GetImpObj())), false);
            }
        }

        /// <summary>
        /// The value crosses by numeric value between the managed ToolType and AcTc.ToolType, so
        /// both enums must keep matching numbers.
        /// </summary>
        public unsafe ToolType ToolType {
            get {
                return (ToolType)AcTcToolGetToolType(GetImpObj());
            }
            set {
                Interop.CheckBoolean(
                    AcTcToolSetToolType(GetImpObj(), (AcTc.ToolType)value));
            }
        }

        /// <summary>
        /// The return is marshaled as one byte, and any nonzero native result counts as enabled.
        /// </summary>
        public unsafe bool IsFlyoutEnabled {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return AcTcToolIsFlyoutEnabled(GetImpObj()) != 0; }
        }

        /// <summary>
        /// The setter rejects null with ArgumentNullException before making any native call.
        /// </summary>
        public unsafe CatalogItem ShapePackage {
            get {
                return CatalogItem.Create(
                    new IntPtr(AcTcToolGetShapePackage(GetImpObj())), false);
            }
            set {
                if (value == null)
                    throw new ArgumentNullException();
                Interop.CheckBoolean(
                    AcTcToolSetShapePackage(GetImpObj(), value.GetImpObj()));
            }
        }

        public unsafe Tool CurrentShape {
            get {
                return Create(
                    new IntPtr(AcTcToolGetCurrShape(GetImpObj())), false);
            }
            set {
                if (value == null)
                    throw new ArgumentNullException();
                Interop.CheckBoolean(
                    AcTcToolSetCurrShape(GetImpObj(), value.GetImpObj()));
            }
        }

        /// <summary>
        /// Wraps the current shape pointer in a temporary Tool and returns that tool's ID.
        /// </summary>
        public unsafe Guid CurrentShapeGuid {
            get {
                Tool tool = Create(
                    new IntPtr(AcTcToolGetCurrShape(GetImpObj())), false);
                if (tool == null)
                    return Guid.Empty;
                return tool.ID;
            }
        }

        /// <summary>
        /// The managed bool is passed to native code as the integer 1 or 0.
        /// </summary>
        public unsafe void EnableFlyout(
            [MarshalAs(UnmanagedType.U1)] bool useFlyout) {
            Interop.CheckBoolean(
                AcTcToolEnableFlyout(GetImpObj(), useFlyout ? 1 : 0));
        }
    }
}
