using System;
using Autodesk.AutoCAD.ApplicationServices;

namespace Autodesk.AutoCAD.GraphicsSystem
{
  public partial class Manager
  {
    private int m_reactorBits;

    /// <summary>
    /// The graphics system's reactor is watched while any of its events has handlers; the
    /// stand-in core makes and destroys no views of its own, so it raises none of them.
    /// </summary>
    private void reactorAddRef(int bit)
    {
      m_reactorBits |= bit;
    }

    private void reactorRelease(int bit)
    {
      m_reactorBits &= ~bit;
    }
  }
}

namespace Autodesk.AutoCAD.ApplicationServices
{
  public sealed partial class Document
  {
    /// <summary>
    /// The document's graphics-system manager.
    /// </summary>
    public Autodesk.AutoCAD.GraphicsSystem.Manager GraphicsManager
    {
      get
      {
        if (m_gsManager == null)
          m_gsManager = new Autodesk.AutoCAD.GraphicsSystem.Manager(StandIn.Native.PointerOf(Host));
        return m_gsManager;
      }
    }
  }
}
