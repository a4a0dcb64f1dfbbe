/*
 * Pairs a data name with the dialog model that hosts it; both are stored exactly as given.
 */
namespace Autodesk.AutoCAD.Windows.Data;

public class BlockDialogModelValueString
{
  private string mDataName;

  private BlockDialogModelBase mHost;

  public BlockDialogModelValueString(string? dataName, BlockDialogModelBase host)
  {
    mDataName = dataName;
    mHost = host;
  }
}
