/*
 * Defines the event-argument types raised for palette sets and palettes, along with the Palette
 * wrapper. Each EventArgs type stores its constructor values and exposes them as read-only
 * properties. Palette identifies a palette by its owning PaletteSet and its position in that set,
 * and resolves the native palette again on each GetImpObj call.
 */
using System;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.Windows
{

  #region Event Arguments

  public sealed class PalettePersistEventArgs : EventArgs
  {
    public PalettePersistEventArgs(IConfigurationSection configurationSection)
    {
      m_configSection = configurationSection;
    }

    public IConfigurationSection ConfigurationSection
    {
      get { return m_configSection; }
    }

    private IConfigurationSection m_configSection;
  }

  public sealed class PaletteSetStateEventArgs : EventArgs
  {
    public PaletteSetStateEventArgs(StateEventIndex state)
    {
      m_state = state;
    }

    public StateEventIndex NewState
    {
      get { return m_state; }
    }

    private StateEventIndex m_state;
  }

  public sealed class PaletteSetFocusedEventArgs : EventArgs
  {
    public PaletteSetFocusedEventArgs()
    {
    }
  }

  public sealed class PaletteSetSizeEventArgs : EventArgs
  {
    /// <summary>
    /// The cx and cy values are integer sizes, and dx and dy are the device-independent sizes as
    /// doubles. All four are stored as given.
    /// </summary>
    public PaletteSetSizeEventArgs(Int32 cx, Int32 cy, Double dx, Double dy)
    {
      m_nWidth = cx;
      m_nHeight = cy;
      m_dDeviceIndependentWidth = dx;
      m_dDeviceIndependentHeight = dy;
    }

    public Int32 Width
    {
      get { return m_nWidth; }
    }

    public Int32 Height
    {
      get { return m_nHeight; }
    }

    public Double DeviceIndependentWidth
    {
      get { return m_dDeviceIndependentWidth; }
    }

    public Double DeviceIndependentHeight
    {
      get { return m_dDeviceIndependentHeight; }
    }

    private Int32 m_nWidth;
    private Int32 m_nHeight;
    private Double m_dDeviceIndependentWidth;
    private Double m_dDeviceIndependentHeight;
  }

  public sealed class PaletteSetMoveEventArgs : EventArgs
  {
    public PaletteSetMoveEventArgs(Int32 x, Int32 y)
    {
      mnX = x;
      mnY = y;
    }

    public Int32 X
    {
      get { return mnX; }
    }

    public Int32 y
    {
      get { return mnY; }
    }

    private Int32 mnX;
    private Int32 mnY;
  }

  public sealed class PaletteActivatedEventArgs : EventArgs
  {
    public PaletteActivatedEventArgs(Palette activated, Palette deactivated)
    {
      m_activated = activated;
      m_deactivated = deactivated;
    }

    public Palette Activated
    {
      get { return m_activated; }
    }

    public Palette Deactivated
    {
      get { return m_deactivated; }
    }

    private Palette m_activated;
    private Palette m_deactivated;
  }

  public sealed class PaletteAddContextMenuEventArgs : EventArgs
  {
    /// <summary>
    /// The lists are kept by reference, so items a handler adds to MenuItems or RemoveMenuItems
    /// land in the same list objects the raiser passed in.
    /// </summary>
    public PaletteAddContextMenuEventArgs(System.Collections.Generic.List<MenuItem> menuitems,System.Collections.Generic.List<Int32> removeMenuItems ,Int32 nHitFlag, Int32 nRightClkTab)
    {
      m_menuitems = menuitems;
      m_removeMenuItems = removeMenuItems;
      m_nHitFlag = nHitFlag;
      m_nRightClkTab = nRightClkTab;
    }

    public System.Collections.Generic.List<MenuItem> MenuItems
    {
      get {return m_menuitems;}
    }

    public System.Collections.Generic.List<Int32> RemoveMenuItems
    {
      get { return m_removeMenuItems; }
    }

    public Int32 HitFlag
    {
      get
      {
        return m_nHitFlag;
      }
    }

    public Int32 RightClickTab
    {
      get
      {
        return m_nRightClkTab;
      }
    }

    private System.Collections.Generic.List<MenuItem> m_menuitems;
    private System.Collections.Generic.List<Int32> m_removeMenuItems;
    private Int32 m_nHitFlag;
    private Int32 m_nRightClkTab;
  }

  public sealed class PaletteShowDockBarEventArgs : EventArgs
  {
    public PaletteShowDockBarEventArgs(Boolean bShowDockBar)
    {
      mbShowDockBar = bShowDockBar;
    }

    public Boolean ShowDockBar
    {
      get {return mbShowDockBar;}
    }
    
    private Boolean mbShowDockBar;
  }

  public sealed class PaletteSetHelpEventArgs : EventArgs
  {
    public PaletteSetHelpEventArgs()
    {
    }
  }

  public sealed class PaletteEnterSizeMoveEventArgs : EventArgs
  {
    public PaletteEnterSizeMoveEventArgs(Boolean bEnterSizeMove)
    {
      mbEnterSizeMove = bEnterSizeMove;
    }

    public Boolean EnterSizeMove
    {
      get {return mbEnterSizeMove;}
    }

    private Boolean mbEnterSizeMove;
  }

  #endregion

  #region Palette

  #region Palette implementation
#pragma warning disable 1591
  /// <summary>
  /// A palette is stored as an index into its set, not as a native pointer.
  /// </summary>
  [Wrapper("AdUiPalette")]
  public sealed class Palette
  {
    private int m_index;
    private PaletteSet m_set;

    internal unsafe AcMgPalette* GetImpObj()
    {
      unsafe
      {
        // The native palette is fetched from the set at m_index on each call and down-cast to
        // AcMgPalette through AfxDynamicDownCast.
        CAdUiPalette* pPal = NativeMethods.AdUiPaletteSet_getPalette((CAdUiPaletteSet*)m_set.GetImpObj(), m_index);
        return (AcMgPalette*)NativeMethods.AfxDynamicDownCast(NativeMethods.CAdUiPalette_GetThisClass(), (CObject*)pPal);
      }
    }
    #endregion

    #region Constructor

    internal unsafe Palette(PaletteSet set, CAdUiPalette* pPal)
    {
      unsafe
      {
        m_set = set;
        int count;
        int i;
        CAdUiPaletteSet* ps = (CAdUiPaletteSet*)m_set.GetImpObj();
        count = NativeMethods.AdUiPaletteSet_numPalettes(ps);
        // This scans the set's palettes for the given pointer and keeps the position of the first
        // match. For example, with three palettes where pPal is the second, m_index becomes 1.
        for (i = 0; i < count; ++i)
        {
          if ((IntPtr)NativeMethods.AdUiPaletteSet_getPalette(ps, i) == (IntPtr)pPal)
          {
            m_index = i;
            GC.KeepAlive(this);
            return;
          }
        }

        // This is reached when the pointer is not one of the set's palettes.
        throw new ArgumentOutOfRangeException();
      }
    }

    /// <summary>
    /// The index is stored without checking it against the set's palette count.
    /// </summary>
    internal Palette(PaletteSet set, Int32 index)
    {
      m_index = index;
      m_set = set;
    }

    #endregion

    public PaletteSet PaletteSet
    {
      get
      {
        return m_set;
      }
    }

  }
  #endregion
}
