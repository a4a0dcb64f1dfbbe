using System;
using System.Drawing;

namespace Autodesk.AutoCAD.GraphicsSystem
{
  public partial class Manager
  {
    /// <summary>
    /// The size in pixels of the document's drawing area: the client area of the program's main
    /// window.
    /// </summary>
    public Size DisplaySize
    {
      get { return StandIn.HostCore.MainFrame.ClientSize; }
    }

    /// <summary>
    /// A new device that draws off the screen, as the program's own devices draw; the caller
    /// disposes it.
    /// </summary>
    public Device CreateAutoCADOffScreenDevice()
    {
      return Device.Create(IntPtr.Zero, true);
    }

    /// <summary>
    /// A new model for drawables that a view of this manager shows; the caller disposes it.
    /// </summary>
    public Model CreateAutoCADModel()
    {
      return Model.Create(IntPtr.Zero, true);
    }
  }
}
