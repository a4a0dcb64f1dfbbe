/*
 * Static wrappers over native block-editor functions exposed on Module1. Each method forwards its
 * arguments to one native call. Results come back as managed bools, or a native status is passed
 * to Interop.Check.
 */
using Autodesk.AutoCAD.Colors;
using Autodesk.AutoCAD.Runtime;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

#nullable disable
namespace Autodesk.AutoCAD.Internal
{
  public sealed class AcAeUtilities
  {
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool IsAuthorPaletteVisible()
    {
      // The native call writes its answer through the pointer, and only the low byte is tested, so
      // 0x100 reads as false.
      int num;
      global::Module1.acedIsAuthorPaletteVisible(&num);
      return (byte) num != (byte) 0;
    }

    public static unsafe void ShowAuthorPalette([MarshalAs(UnmanagedType.U1)] bool bShow)
    {
      // The bool only chooses between the Show and Hide options; no other option is reachable from
      // here.
      if (bShow)
        global::Module1.acedShowAuthorPalette(global::CAcTcUiScheme.ShowOption.Show);
      else
        global::Module1.acedShowAuthorPalette(global::CAcTcUiScheme.ShowOption.Hide);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public static bool IsVisibilityParameterPresent()
    {
      return global::Module1.acedIsVisibilityParameterPresent();
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public static bool PickFirstBeforeInvokeBvShow()
    {
      return global::Module1.acedPickFirstBeforeInvokeBvShow();
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public static bool PickFirstBeforeInvokeBvHide()
    {
      return global::Module1.acedPickFirstBeforeInvokeBvHide();
    }

    public static unsafe void SetBeditConstraintColor(AcAeUtilities.ConstraintType constraintType, Color color)
    {
      // The Color's own unmanaged object pointer goes straight to native code. The enum cast keeps
      // numeric values, so ConstraintType must line up with BeditConstraintColor.
      global::AcCmColor* intPtr = (global::AcCmColor*) color.UnmanagedObject.ToPointer();
      Autodesk.AutoCAD.Runtime.Interop.Check((int) global::Module1.acedSetBeditConstraintColor((global::BeditConstraintColor) constraintType, intPtr));
    }

    /// <summary>
    /// Values run from 0 to 3 in declaration order and reach native code only through the numeric
    /// cast in SetBeditConstraintColor.
    /// </summary>
    public enum ConstraintType
    {
      Unconstrained,
      PartiallyConstrained,
      FullyConstrained,
      OverConstrained,
    }
  }
}
