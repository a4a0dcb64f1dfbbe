/*
 * Tags a class, at most once, with a tool name and a tool image string. Both are read-only after
 * construction, and subclasses don't inherit them.
 */
namespace Autodesk.AutoCAD.Windows.ToolPalette
{
  using System;

  [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
  public sealed class ToolAttribute : Attribute
  {
    private string m_toolName;
    private string m_toolImage;

    public ToolAttribute(string toolName, string toolImage)
    {
      this.m_toolName = toolName;
      this.m_toolImage = toolImage;
    }

    public string ToolName => this.m_toolName;

    public string ToolImage => this.m_toolImage;
  }
}
