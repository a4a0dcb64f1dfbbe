/*
 * Specialises CatalogItem for stock tools: it views the same native pointer as a stock tool and
 * creates new Tool objects from it.
 */
using System;
using System.IO;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Autodesk.AutoCAD.Windows.ToolPalette
{
  /// <summary>
  /// Summary description for StockTool
  /// </summary>
  [Autodesk.AutoCAD.Runtime.Wrapper("AcTcStockTool")]
  public sealed class StockTool : CatalogItem
  {
    #region Wrapper methods
    /// <summary>
    /// Hides the base GetImpObj with new and casts the base pointer, so the base and derived views
    /// share one native object.
    /// </summary>
    unsafe internal new AcTcStockTool* GetImpObj()
    {
      return (AcTcStockTool*)base.GetImpObj();
    }

    static internal StockTool Create(IntPtr unmanagedPointer, [MarshalAs(UnmanagedType.U1)] bool bAutoDelete)
    {
      return new StockTool(unmanagedPointer, bAutoDelete);
		}

    #region constructor

    // Constructor
		protected StockTool(IntPtr unmanagedPointer, [MarshalAs(UnmanagedType.U1)] bool autoDelete ) : base(unmanagedPointer, autoDelete)
      {
      }
    #endregion
    #endregion

    // Methods
    public unsafe Tool CreateTool()
    {
      // Passes 1, the same as CreateTool(true); unlike the accessor results elsewhere, the new
      // tool is wrapped with autoDelete true.
      IntPtr ptr = new IntPtr((void*) Module1.dod(GetImpObj(), 1));
      return (Tool) Tool.Create(ptr, true);
    }

    public unsafe Tool CreateTool([MarshalAs(UnmanagedType.U1)] bool setDefaults)
    {
      // setDefaults is sent as 1 or 0.
      IntPtr ptr = new IntPtr((void*) Module1.dod(GetImpObj(), setDefaults ? 1 : 0));
        return (Tool) Tool.Create(ptr, true);
    }
       
  }
}
