using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace Autodesk.AutoCAD.Windows
{
	/// <summary>
	/// Summary description for NonFinalizableWindow.
	/// </summary>
  internal class NonFinalizableWindow : Window
	{
    //
    // This class implements the Window class with no operations performed while finalizing this object
    //
    protected unsafe NonFinalizableWindow( HWND__* hWnd ) : base( hWnd, true )
    {
      // The flag records whether suppression finished, so a failure between base construction and
      // SuppressFinalize still releases the base state through Dispose.
      bool flag = false;
      try
      {
		    // Finalization is suppressed right after construction so this wrapper never runs
		    // cleanup from the finalizer thread.
		    System.GC.SuppressFinalize( this );
        flag = true;
      }
      finally
      {
        if (!flag)
			    Dispose(true);
      }
    }

    // Implements the constructor that wraps an unmanaged CWnd object
    public unsafe NonFinalizableWindow( CWnd* pWnd ) : base( pWnd, true )
    {
      bool flag = false;
      try
      {
		    System.GC.SuppressFinalize(this);
        flag = true;
      }
      finally
      {
        if (!flag)
			    Dispose(true);
      }
    }

    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults")]
    private void NoOp( )
    {
      
    }

    /// <summary>
    /// The finally block makes base.Dispose(true) run even though the try returns at once; a false
    /// argument goes straight to base.Dispose(false).
    /// </summary>
    protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool bDisposing)
    {
      if (bDisposing)
      {
        try
        {
          return;
        }
        finally
        {
          base.Dispose( true );
        }
      }
      base.Dispose(false);

    }
  }
}
