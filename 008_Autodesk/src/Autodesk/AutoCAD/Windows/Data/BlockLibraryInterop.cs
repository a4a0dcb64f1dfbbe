/*
 * Construction passes hvm() to hvr, and Dispose(true) passes hvm() to hvs, then suppresses
 * finalization; with no finalizer, hvs runs only through an explicit Dispose.
 */
namespace Autodesk.AutoCAD.Windows.Data;

using System;
using Autodesk.AutoCAD.Runtime;
using static Module1;

public class BlockLibraryInterop : IDisposable
{
  public unsafe BlockLibraryInterop()
  {
    hvr(hvm());
  }

  private unsafe void ReleaseNative()
  {
    hvs(hvm());
  }
    
  protected virtual void Dispose(bool disposing)
  {
    if (disposing)
    {
      ReleaseNative();
    }
  }

  public void Dispose()
  {
    Dispose(disposing: true);
    GC.SuppressFinalize(this);
  }
}
