/*
 * Tags a class with a dispatch ID. The attribute may be repeated on one class, and subclasses
 * don't inherit it.
 */
namespace Autodesk.AutoCAD.Windows.ToolPalette
{
  using System;

  [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
  public sealed class FlyoutEntryAttribute : Attribute
  {
    private int m_dispid;

    public FlyoutEntryAttribute(int dispatchId) => this.m_dispid = dispatchId;

    public int DispId => this.m_dispid;
  }
}
