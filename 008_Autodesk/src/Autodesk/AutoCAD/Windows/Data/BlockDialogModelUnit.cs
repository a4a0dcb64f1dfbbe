/*
 * Groups two string-valued dialog model values, a unit and a scale factor, each exposed through a
 * getter-only property.
 */
namespace Autodesk.AutoCAD.Windows.Data;

public class BlockDialogModelUnit
{
  private BlockDialogModelValueString mUnitValue;

  private BlockDialogModelValueString mScaleFactor;

  public BlockDialogModelValueString UnitValue
  {
    get
    {
      return mUnitValue;
    }
  }

  public BlockDialogModelValueString ScaleFactor
  {
    get
    {
      return mScaleFactor;
    }
  }
}
