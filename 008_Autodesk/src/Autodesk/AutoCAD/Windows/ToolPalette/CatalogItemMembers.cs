using System;
using System.Runtime.InteropServices;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.Windows.ToolPalette
{
  public partial class CatalogItem
  {
    /// <summary>
    /// Wraps a native item in the class of its kind. A new wrapper is made on every call, also for
    /// a null pointer.
    /// </summary>
    internal static unsafe CatalogItem Create(IntPtr unmanagedPointer, [MarshalAs(UnmanagedType.U1)] bool autoDelete)
    {
      AcTcCatalogItem* item = (AcTcCatalogItem*)unmanagedPointer.ToPointer();
      switch (item == null ? CatalogItemType.ItemUnknown : (CatalogItemType)Module1.GetType(item))
      {
        case CatalogItemType.ItemCatalog: return Catalog.Create(unmanagedPointer, autoDelete);
        case CatalogItemType.ItemCategory: return Category.Create(unmanagedPointer, autoDelete);
        case CatalogItemType.ItemPalette: return Palette.Create(unmanagedPointer, autoDelete);
        case CatalogItemType.ItemPackage: return Package.Create(unmanagedPointer, autoDelete);
        case CatalogItemType.ItemTool: return Tool.Create(unmanagedPointer, autoDelete);
        case CatalogItemType.ItemStockTool: return StockTool.Create(unmanagedPointer, autoDelete);
        default: return new CatalogItem(unmanagedPointer, autoDelete);
      }
    }

    public unsafe Guid ID
    {
      get { return Module1.GetID(GetImpObj()); }
    }
  }

  public sealed partial class CatalogItemCollection
  {
    /// <summary>
    /// The item with this id, or null.
    /// </summary>
    public CatalogItem Find(Guid guid)
    {
      for (int i = 0; i < this.Count; i++)
      {
        CatalogItem item = this[i];
        if (item.ID == guid)
          return item;
      }
      return null;
    }
  }

  public sealed partial class SchemeCollection
  {
    /// <summary>
    /// The scheme of this name, or null.
    /// </summary>
    public unsafe Scheme Find(string name)
    {
      for (int i = 0; i < Count; i++)
      {
        Scheme scheme = this[i];
        if (string.Equals(Module1.GetName(scheme.GetImpObj()), name, StringComparison.OrdinalIgnoreCase))
          return scheme;
      }
      return null;
    }
  }
}
