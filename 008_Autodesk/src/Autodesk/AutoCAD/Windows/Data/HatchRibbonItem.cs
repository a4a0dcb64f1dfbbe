/*
 * A ribbon item for a hatch pattern that exposes the pattern name as its text and hash, plus an
 * enabled flag set once at construction.
 */
using System;
using Autodesk.Windows;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.Windows.Data
{
  public class HatchRibbonItem : RibbonItem
  {
    public HatchRibbonItem(string patternName, bool enable)
    {
      m_patternName = patternName;
      m_enable = enable;
    }

    public override string ToString()
    {
      return m_patternName;
    }

    public bool IsEnabled
    {
      get
      {
        return m_enable;
      }
    }

    /// <summary>
    /// The hash depends on the name alone, so a null pattern name throws here.
    /// </summary>
    public override Int32 GetHashCode()
    {
      // We'll use the string name
      Int32 retValue = m_patternName.GetHashCode();
      GC.KeepAlive(this);
      return retValue;
    }

    private bool m_enable;
    private string m_patternName;
  }
    
}
