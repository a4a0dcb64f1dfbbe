/*
 * Presents catalog items held by native code as an ICollection that works in one of three modes,
 * chosen at construction: a catalog set, a manager's stock catalog items, or a manager's other
 * catalog items. Count, the indexer, Add and Remove each branch first on whether m_mgr is set,
 * then on m_bStockCat, to pick the matching native call. Nothing is cached: each read fetches from
 * native code and wraps the pointer anew.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Autodesk.AutoCAD.Windows.ToolPalette
{
/// <summary>
  /// Summary description for CatalogItemCollection
  /// </summary>
  public sealed partial class CatalogItemCollection : ICollection
  {
    /// <summary>
    /// Non-null only in the two manager modes; when it is null, m_catSet is used instead.
    /// </summary>
    private unsafe AcTcManager* m_mgr;
    private unsafe AcTcCatalogSet* m_catSet;
    /// <summary>
    /// Selects between the stock and non-stock native calls; it is consulted only when m_mgr is
    /// set.
    /// </summary>
    private bool m_bStockCat;

    internal unsafe CatalogItemCollection(AcTcCatalogSet* catalogSet)
    {
      this.m_mgr = (AcTcManager*) 0L;
      this.m_catSet = catalogSet;
      this.m_bStockCat = false;
      // The fields are assigned before this check, but a null set still ends construction with
      // ArgumentNullException.
      if (catalogSet == null)
        throw new ArgumentNullException();
    }

    internal unsafe CatalogItemCollection(AcTcManager* manager, [MarshalAs(UnmanagedType.U1)] bool stockCatalogItem)
    {
        this.m_mgr = manager;
        this.m_catSet = (AcTcCatalogSet*) 0L;
        this.m_bStockCat = stockCatalogItem;
        if (manager == null)
            throw new ArgumentNullException();
    }

    public unsafe int Count
    {
      get {
        AcTcManager* ptr1 = this.m_mgr;
        if (ptr1 != null) {
          if (this.m_bStockCat)
            return (int) Autodesk.AutoCAD.Windows.ToolPalette.Module1.dhd(ptr1);
          return (int) Autodesk.AutoCAD.Windows.ToolPalette.Module1.dhc(ptr1);
          }
        return (int) Autodesk.AutoCAD.Windows.ToolPalette.Module1.dhb(this.m_catSet);
        }
      set { throw new InvalidOperationException(); }
    }
    
    public unsafe CatalogItem this[int index]
    {
      // No range check is made here; index goes directly to whichever native lookup the mode
      // selects.
      get {
        AcTcCatalogItem* ptr1;
        AcTcManager* ptr2 = this.m_mgr;
        if (ptr2 != null) {
          if (this.m_bStockCat)
            ptr1 = Autodesk.AutoCAD.Windows.ToolPalette.Module1.dgx(ptr2, index);
          else
            ptr1 = Autodesk.AutoCAD.Windows.ToolPalette.Module1.dgv(ptr2, index);
          }
        else
          ptr1 = Autodesk.AutoCAD.Windows.ToolPalette.Module1.dgq(this.m_catSet, index);
        IntPtr ptr = new IntPtr((void*) ptr1);
        return CatalogItem.Create(ptr, false);
        }
      }
    
    public unsafe System.Collections.IEnumerator GetEnumerator()
    {
      return new CatalogItemEnumeratorImpl(this.m_mgr, this.m_bStockCat, this.m_catSet);
    }
    
    /// <summary>
    /// array must hold at least index + Count elements; with Count 3 and index 2, slots 2, 3 and 4
    /// are written.
    /// </summary>
    public void CopyTo(CatalogItem[] array, int index)
    {
      for (int i = 0; i < this.Count; i++)
        array[i + index] = this[i];
    }    

    public unsafe void Add(CatalogItem item)
    {
      if (this.m_mgr != null) {
        if (this.m_bStockCat)
          Autodesk.AutoCAD.Windows.ToolPalette.Module1.dha(this.m_mgr, item.GetImpObj());
        else
          Autodesk.AutoCAD.Windows.ToolPalette.Module1.dgz(this.m_mgr, item.GetImpObj());
        }
      else
        Autodesk.AutoCAD.Windows.ToolPalette.Module1.dgy(this.m_catSet, item.GetImpObj());
    }
    
    public unsafe void Remove(CatalogItem catalogItem)
    {
      if (this.m_mgr != null) {
        // In manager mode, removal is supported only for stock items; the non-stock manager mode
        // throws InvalidOperationException.
        if (!this.m_bStockCat)
          throw new InvalidOperationException();
        int num1 = -1;
        // Finds the item's position by comparing native pointers, not by value; if nothing
        // matches, ArgumentException is thrown.
        for (int i = 0; i < Autodesk.AutoCAD.Windows.ToolPalette.Module1.dhd(this.m_mgr); i++){
          if (Autodesk.AutoCAD.Windows.ToolPalette.Module1.dgx(this.m_mgr, i) == catalogItem.GetImpObj()){
            num1 = i;
            break;
          }
        }
        if (num1 == -1)
          throw new ArgumentException();
        Autodesk.AutoCAD.Windows.ToolPalette.Module1.dgw(this.m_mgr, num1);
        // After the stock item is removed by index, its wrapper is switched to auto-delete; the
        // catalog-set branch below does not do this.
        Autodesk.AutoCAD.Runtime.Interop.SetAutoDelete(catalogItem, true);
        }
      else {
        int num2 = -1;
        for (int i = 0; i < Autodesk.AutoCAD.Windows.ToolPalette.Module1.dhb(this.m_catSet); i++){
          if (Autodesk.AutoCAD.Windows.ToolPalette.Module1.dgq(this.m_catSet, i) == catalogItem.GetImpObj()){
            num2 = i;
            break;
          }
        }
        if (num2 == -1)
          throw new ArgumentException();
        Autodesk.AutoCAD.Windows.ToolPalette.Module1.dgu(this.m_catSet, num2);
        }
    }
    
    public void Remove(System.Guid guid)
    {
      // Looks the item up by id with Find, then removes it by native pointer through the overload
      // above.
      this.Remove(this.Find(guid));      
    }
    
    /// <summary>
    /// No synchronisation object is offered: SyncRoot is null and IsSynchronized is false.
    /// </summary>
    public object SyncRoot
    { get { return null; } }
    
    public bool IsSynchronized
    { 
      [return:MarshalAs(UnmanagedType.U1)]
      get { return false; }
      }
    
    void System.Collections.ICollection.CopyTo(Array array, int index)
    {
      for (int i = 0; i < this.Count; i++)
        array.SetValue(this[i], i + index);
    }    

	}
}
