/*
 * Wraps a native image list that stores Image objects by index. Count is read from native code on
 * each use. GetImage, SetImage, Delete and LoadImageW check the index against that live count
 * before their native call and throw ArgumentOutOfRangeException otherwise. Images read out are
 * wrapped with autoDelete false, while images passed in are reduced to their native pointers.
 */
using System;
using System.Runtime.InteropServices;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.Windows.ToolPalette
{
/// <summary>
  /// Summary description for ImageList
  /// </summary>
  [Autodesk.AutoCAD.Runtime.Wrapper("AcTcImageList")]
  public sealed class ImageList : DisposableWrapper
  {
    #region Wrapper methods
    unsafe internal AcTcImageList* GetImpObj()
    {
      IntPtr hPtr = this.UnmanagedObject;
      return (AcTcImageList*)hPtr.ToPointer();
    }

    static internal ImageList Create(IntPtr unmanagedPointer, [MarshalAs(UnmanagedType.U1)] bool bAutoDelete)
    {
			return new ImageList(unmanagedPointer, bAutoDelete);
		}
		
    // Constructor
		protected ImageList(IntPtr unmanagedPointer, [MarshalAs(UnmanagedType.U1)] bool autoDelete ) : base( unmanagedPointer, autoDelete )
      {
      }

    // Methods
    ///////////////////////////////////////////////////////////////////////////////////
    // because the unmanaged object has been deleted directly is sptel so we can't do it here
    protected override sealed void DeleteUnmanagedObject() {}
    #endregion

    public unsafe int Count
    { get { return(int) Module1.dmo(GetImpObj()); } }

    public unsafe ImageOptionFlags ImageOptions
    {
      get { return (ImageOptionFlags)Module1.dmn(GetImpObj()); }
      set { Interop.CheckBoolean(Module1.dmm(GetImpObj(), (AcTc.ImageOption) value)); }
    }

    public unsafe Image GetImage(int index)
    {
      // The index is first checked for being non-negative, then widened through uint to long for
      // the comparison; with Count 4, indexes 0 to 3 pass and 4 throws.
      if (((index >= 0) && ((long) (uint) index)< Module1.dmo(GetImpObj()))){
        IntPtr ptr = new IntPtr((void*) Module1.dmj(GetImpObj(), index));
        return Image.Create(ptr, false);
      }
      throw new ArgumentOutOfRangeException();
    }

    public unsafe void SetImage(int index, Image image)
    {
      if (((index >= 0) && ((long) (uint) index) < Module1.dmo(GetImpObj()))){
        // The range check runs first, so a bad index is reported as out of range even when image
        // is also null.
        if (image == (Image) null)
          throw new ArgumentNullException();
        Module1.dmi(GetImpObj(), index, image.GetImpObj());
        return;
      }
      throw new ArgumentOutOfRangeException();
    }

    public unsafe int Add(Image image)
    {
      if (image == (Image) null)
        throw new ArgumentNullException();
      // Returns the native int result unchanged.
      return(int) Module1.dla(GetImpObj(), image.GetImpObj());
    }

    public unsafe int UpdateImage(Image image)
    {
      // No null check is made here; image must be non-null because its GetImpObj is called.
      return(int) Module1.dmh(GetImpObj(), image.GetImpObj());
    }

    public unsafe void Delete(int index)
    {
      if (((index >= 0) && ((long) (uint) index) < Module1.dmo(GetImpObj()))){
        Interop.CheckBoolean(Module1.dmg(GetImpObj(), index));
        return;
      }
      throw new ArgumentOutOfRangeException();
    }

    public unsafe void DeleteAllImages()
    {
      // Clears the list through one native call, with no index checks.
      Interop.CheckBoolean(Module1.dmf(GetImpObj()));
    }

    public unsafe void LoadImageW(int index)
    {
      if (((index >= 0) && ((long) (uint) index) < Module1.dmo(GetImpObj()))){
        Interop.CheckBoolean(Module1.dme(GetImpObj(), index));
        return;
      }
      throw new ArgumentOutOfRangeException();
    }
	}
}
