/*
 * ToolPaletteManager wraps the native AcTcManager returned by AcTcGetManager. It exposes that
 * manager's catalogs, stock tool catalogs, shape catalog and schemes. It loads, unloads and saves
 * catalogs either by explicit flags or by defaults that select both regular and stock tool
 * catalogs. Disposing the wrapper releases nothing native.
 */
using System;
using Autodesk.AutoCAD.Runtime;

#nullable enable

namespace Autodesk.AutoCAD.Windows.ToolPalette {
    [Wrapper("AcTcManager")]
    public sealed partial class ToolPaletteManager : DisposableWrapper {
        internal unsafe AcTcManager* GetImpObj() {
            return (AcTcManager*)this.UnmanagedObject.ToPointer();
        }

        internal new static ToolPaletteManager Create(
            IntPtr unmanagedPointer, bool bAutoDelete) {
            return new ToolPaletteManager(unmanagedPointer, bAutoDelete);
        }

        protected ToolPaletteManager(IntPtr unmanagedPointer, bool autoDelete)
            : base(unmanagedPointer, autoDelete) {
        }

        /// <summary>
        /// Left empty, so disposing this wrapper never deletes the native manager.
        /// </summary>
        protected sealed override void DeleteUnmanagedObject() {
        }

        /// <summary>
        /// Each access creates a new wrapper with auto-delete off over the pointer AcTcGetManager
        /// returns.
        /// </summary>
        public static unsafe ToolPaletteManager Manager {
            get {
                return Create(new IntPtr(AcTcGetManager()), false);
            }
        }

        /// <summary>
        /// Both collections share the manager pointer; true makes the enumerator read stock tool
        /// catalogs instead of regular ones.
        /// </summary>
        public unsafe CatalogItemCollection StockToolCatalogs {
            get {
                return new CatalogItemCollection(GetImpObj(), true);
            }
        }

        public unsafe CatalogItemCollection Catalogs {
            get {
                return new CatalogItemCollection(GetImpObj(), false);
            }
        }

        public unsafe CatalogItem ShapeCatalog {
            get {
                return CatalogItem.Create(
                    new IntPtr(AcTcManagerShapeCatalog(GetImpObj())), false);
            }
        }

        public unsafe SchemeCollection Schemes {
            get { return new SchemeCollection(GetImpObj()); }
        }

        /// <summary>
        /// The default flags are Catalog 1 | StockToolCatalog 2 = 3, with the options argument
        /// fixed at 1.
        /// </summary>
        public unsafe void LoadCatalogs() {
            Interop.CheckBoolean(
                AcTcManagerLoadCatalogs(
                    GetImpObj(),
                    (uint)CatalogTypeFlags.Catalog |
                    (uint)CatalogTypeFlags.StockToolCatalog,
                    1u));
        }

        /// <summary>
        /// The flags and options are cast to uint and passed through unchanged.
        /// </summary>
        public unsafe void LoadCatalogs(
            CatalogTypeFlags flags, LoadFlags options) {
            Interop.CheckBoolean(
                AcTcManagerLoadCatalogs(
                    GetImpObj(), (uint)flags, (uint)options));
        }

        /// <summary>
        /// Unloads both catalog kinds, using the same value 3 that the default load uses.
        /// </summary>
        public unsafe void UnloadCatalogs() {
            Interop.CheckBoolean(
                AcTcManagerUnloadCatalogs(
                    GetImpObj(),
                    (uint)CatalogTypeFlags.Catalog |
                    (uint)CatalogTypeFlags.StockToolCatalog));
        }

        public unsafe void UnloadCatalogs(CatalogTypeFlags flags) {
            Interop.CheckBoolean(
                AcTcManagerUnloadCatalogs(GetImpObj(), (uint)flags));
        }

        /// <summary>
        /// Saves with the same flags 3 and options 1 as the default load, so the default load and
        /// save cover the same catalogs.
        /// </summary>
        public unsafe void SaveCatalogs() {
            Interop.CheckBoolean(
                AcTcManagerSaveCatalogs(
                    GetImpObj(),
                    (uint)CatalogTypeFlags.Catalog |
                    (uint)CatalogTypeFlags.StockToolCatalog,
                    1u));
        }

        public unsafe void SaveCatalogs(
            CatalogTypeFlags flags, SaveFlags options) {
            Interop.CheckBoolean(
                AcTcManagerSaveCatalogs(
                    GetImpObj(), (uint)flags, (uint)options));
        }
    }
}
