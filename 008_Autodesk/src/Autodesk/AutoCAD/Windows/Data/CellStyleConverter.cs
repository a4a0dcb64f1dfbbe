/*
 * Maps cell style names between two forms of the three reserved styles (title, header and data)
 * using native reserved-string lookups; any other name passes through unchanged.
 * IsCellStyleReservedString checks a native character pointer against all three reserved kinds.
 * GetCellStyleGlobalName turns a name that matches one form into the other.
 */
namespace Autodesk.AutoCAD.Windows.Data
{
  using Autodesk.AutoCAD.DatabaseServices;
  using System.Runtime.CompilerServices;
  using System.Runtime.InteropServices;
  using System.Windows.Data;

  public partial class CellStyleConverter : IValueConverter
  {
    private static string mVaries = null;
    private static string mByRowColumn = null;

    [return: MarshalAs(UnmanagedType.U1)]
    private static unsafe bool IsCellStyleReservedString(char* pLocalName)
    {
      // Returns true if the name is reserved as any of the three kinds; evaluation stops at the
      // first kind that matches.
      return global::Module1.acdbIsReservedString(pLocalName, global::AcDb.reservedStringEnumType.kTitle) || global::Module1.acdbIsReservedString(pLocalName, global::AcDb.reservedStringEnumType.kHeader) || global::Module1.acdbIsReservedString(pLocalName, global::AcDb.reservedStringEnumType.kData);
    }

    /// <summary>
    /// Compares the name with the lookup fetched using true for title, then header, then data, and
    /// on the first match returns the same kind's lookup fetched using false. For example, a name
    /// equal to the header string fetched with true yields the header string fetched with false. An
    /// unmatched name comes back as given, but only after all three comparisons, each of which
    /// fetches a fresh native string.
    /// </summary>
    private static unsafe string GetCellStyleGlobalName(string localName)
    {
      string titleName;
      string globalName;
      if (localName == (titleName = new string(global::Module1.acdbGetReservedString(global::AcDb.reservedStringEnumType.kTitle, true))))
      {
        globalName = new string(global::Module1.acdbGetReservedString(global::AcDb.reservedStringEnumType.kTitle, false));
      }
      else
      {
        string headerName;
        if (localName == (headerName = new string(global::Module1.acdbGetReservedString(global::AcDb.reservedStringEnumType.kHeader, true))))
        {
          globalName = new string(global::Module1.acdbGetReservedString(global::AcDb.reservedStringEnumType.kHeader, false));
        }
        else
        {
          string dataName;
          if (localName == (dataName = new string(global::Module1.acdbGetReservedString(global::AcDb.reservedStringEnumType.kData, true))))
            return new string(global::Module1.acdbGetReservedString(global::AcDb.reservedStringEnumType.kData, false));
          return localName;
        }
      }
      return globalName;
    }
  }
}
