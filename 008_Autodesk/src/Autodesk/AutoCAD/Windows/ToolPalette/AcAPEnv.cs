/*
 * Declares the value sets and COM interfaces used with tool palette catalogs. The enums cover
 * access rights, kinds of catalog item, catalog type selectors, download options and image drawing
 * styles. One IUnknown-based interface creates a tool object. The other maps property dispatch IDs
 * to categories and supplies each category's localized name, description, weight, parent and
 * command buttons. ToolPaletteManager combines CatalogTypeFlags bitwise when it loads, unloads and
 * saves catalogs.
 */
using System;
using System.Runtime.InteropServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;

#nullable enable

namespace Autodesk.AutoCAD.Windows.ToolPalette {
    public enum AccessRight {
        ReadOnlyFile = 4,
        ReadWrite = 2,
        Read = 1,
    }

    /// <summary>
    /// Because the interface is IUnknown-based, calls bind by vtable slot in declaration order, so
    /// reordering its members would change which native method each call reaches.
    /// </summary>
    [ComVisible(true)]
    [Guid("B9A18560-C006-4F2D-8E22-FF55389DABEB")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IAcadStockTool {
        [return: MarshalAs(UnmanagedType.IUnknown)]
        object CreateTool();
    }

    [ComVisible(true)]
    [Guid("8590b992-d9a1-48d1-899a-358d77e1512a")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IAcPiCategorizeProperties {
        void MapPropertyToCategory(
            [In] int dispatchId,
            out int categoryId);

        /// <summary>
        /// The lcid argument selects the locale of the returned BSTR name.
        /// </summary>
        void GetCategoryName(
            [In] int categoryId,
            [In] uint lcid,
            [MarshalAs(UnmanagedType.BStr)] out string categoryName);

        void GetCategoryDescription(
            [In] int categoryId,
            [In] uint lcid,
            [MarshalAs(UnmanagedType.BStr)] out string categoryDescription);

        void GetCategoryWeight(
            [In] int categoryId,
            out int categoryWeight);

        void GetParentCategory(
            [In] int categoryId,
            out int parentCategoryId);

        void GetUniqueID(
            [MarshalAs(UnmanagedType.BStr)] out string value);

        /// <summary>
        /// UnmanagedType.Struct on an object out-parameter marshals it as a VARIANT.
        /// </summary>
        void GetCommandButtons(
            [In] int categoryId,
            [MarshalAs(UnmanagedType.Struct)] out object commandButtons);
    }

    /// <summary>
    /// Each nonzero value is a distinct power of two, but the enum has no [Flags] attribute.
    /// </summary>
    public enum CatalogItemType {
        ItemStockTool = 32,
        ItemCatalog = 16,
        ItemCategory = 8,
        ItemPalette = 4,
        ItemPackage = 2,
        ItemTool = 1,
        ItemUnknown = 0,
    }

    [Flags]
    public enum CatalogTypeFlags {
        ShapeCatalog = 4,
        StockToolCatalog = 2,
        Catalog = 1,
    }

    [Flags]
    public enum DownloadFlags {
        ShowProgress = 64,
        /// <summary>
        /// All is Item 1 + LinkedItem 2 + Image 4 + StockTool 8 + Children 16 = 31, so it leaves
        /// out ShowProgress (64).
        /// </summary>
        All = 31,
        Children = 16,
        StockTool = 8,
        Image = 4,
        LinkedItem = 2,
        Item = 1,
    }

    public enum DrawImageOption {
        Shadow = 8,
        Halo = 4,
        Selected = 2,
        Normal = 1,
    }
}
