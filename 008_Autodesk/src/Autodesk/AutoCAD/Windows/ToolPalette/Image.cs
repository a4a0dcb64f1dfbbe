/*
 * Wraps a native tool palette image that reports its type and load state, loads from a bitmap
 * handle, converts between image types and draws into a GDI+ Graphics. Each member turns
 * UnmanagedObject into the native image pointer through GetImpObj and calls one native function.
 * Void members send that function's result to Interop.CheckBoolean.
 */
using System;
using System.Runtime.InteropServices;
using Autodesk.AutoCAD.Runtime;
using System.Drawing;

namespace Autodesk.AutoCAD.Windows.ToolPalette
{
/// <summary>
  /// Summary description for Image
  /// </summary>
  [Autodesk.AutoCAD.Runtime.Wrapper("AcTcImage")]
  public sealed class Image : DisposableWrapper
  {
    #region Wrapper methods

    unsafe internal AcTcImage* GetImpObj()
    {
      IntPtr hPtr = this.UnmanagedObject;
      return (AcTcImage*)hPtr.ToPointer();
    }

    /// <summary>
    /// Wraps an existing native pointer; bAutoDelete is forwarded to the base constructor.
    /// </summary>
    static internal Image Create(IntPtr unmanagedPointer, [MarshalAs(UnmanagedType.U1)] bool bAutoDelete)
    {
			return new Image(unmanagedPointer, bAutoDelete);
		}

    // Constructor
		protected Image(IntPtr unmanagedPointer, [MarshalAs(UnmanagedType.U1)] bool autoDelete ) : base( unmanagedPointer, autoDelete )
      {
      }

    // Methods
    ///////////////////////////////////////////////////////////////////////////////////
    // because the unmanaged object has been deleted directly is sptel so we can't do it here
    protected override sealed void DeleteUnmanagedObject() {}
    #endregion

    public unsafe ImageType Type
    { get { return (ImageType)Module1.dmu(GetImpObj()); } }

    public unsafe ImageType SaveType
    {
      get { return (ImageType)Module1.dmt(GetImpObj()); }
      set { Interop.CheckBoolean(Module1.dms(GetImpObj(), (AcTc.ImageType) value)); }
    }

    public unsafe bool IsLoaded
    { 
      [return:MarshalAs(UnmanagedType.U1)]
      get {
        return(byte) ((Module1.dmr(GetImpObj()) == 0) ? 0 : 1) != (byte) 0;
        }
    }

    public unsafe void Load(IntPtr bitmap)
    {
      IntPtr ptr2 = (IntPtr) 0L;
      // A zero handle is rejected with ArgumentNullException before native code sees it.
      if (bitmap == ptr2)
        throw new ArgumentNullException();
      Interop.CheckBoolean(Module1.dkz(GetImpObj(), (HBITMAP__*) bitmap.ToPointer()));
    }

    public unsafe void ConvertTo(ImageType convertToType, [MarshalAs(UnmanagedType.U1)] bool transparent)
    {
      // The target type is cast by number, and transparent is sent as 1 or 0.
      Interop.CheckBoolean(Module1.dmx(GetImpObj(), (AcTc.ImageType) convertToType, transparent ? 1 : 0));
    }

    public unsafe void Draw(System.Drawing.Graphics graphics, System.Drawing.Rectangle rectangle, DrawImageOption drawOption, [MarshalAs(UnmanagedType.U1)] bool transparent)
    {
      if (graphics == (Graphics) null)
        throw new ArgumentNullException();
      // The device context from GetHdc is passed back to ReleaseHdc once drawing finishes.
      IntPtr hdc = graphics.GetHdc();
      try
      {
        // The rectangle is passed as its left edge, bottom edge, width and height, so
        // Rectangle(10, 20, 32, 16) gives 10, 36, 32, 16; the draw option travels as uint.
        Interop.CheckBoolean(Module1.dmv(GetImpObj(), (HDC__*) hdc.ToPointer(), rectangle.Left, rectangle.Bottom, rectangle.Width, rectangle.Height, (uint) drawOption, transparent ? 1 : 0));
      }
      finally
      {
        // Runs even if the native call or its check throws, so the device context taken above is
        // released on every path.
        graphics.ReleaseHdc(hdc);
      }
    }
	}
}
