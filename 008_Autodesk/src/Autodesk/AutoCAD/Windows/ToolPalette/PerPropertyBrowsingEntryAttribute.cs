/*
 * Attaches per-property browsing settings to a property: a dispatch ID, a program ID, icon and
 * ellipsis bitmap resources with their type codes, a text color, a full-view flag, an integral
 * height and a weight. All values are fixed at construction and exposed through read-only
 * properties. Several entries may sit on one property, and overriding properties don't inherit
 * them.
 */
namespace Autodesk.AutoCAD.Windows.ToolPalette
{
  using System;
  using System.Runtime.InteropServices;

  [AttributeUsage(AttributeTargets.Property, AllowMultiple = true, Inherited = false)]
  public sealed class PerPropertyBrowsingEntryAttribute : Attribute
  {
    private int m_dispid;
    private string m_progID;
    private string m_leftIconRes;
    private int m_leftIconType;
    private string m_ellipsisBmpRes;
    private int m_ellipsisBmpType;
    private int m_textColor;
    private bool m_fullView;
    private int m_integralHeight;
    private int m_weight;

    public PerPropertyBrowsingEntryAttribute(
      int dispatchId,
      string programId,
      string leftIconResource,
      int leftIconType,
      string ellipsisBmpResource,
      int ellipsisBmpType,
      int textColor,
      [MarshalAs(UnmanagedType.U1)] bool fullView,
      int integralHeight,
      int weight)
    {
      this.m_dispid = dispatchId;
      this.m_progID = programId;
      this.m_leftIconRes = leftIconResource;
      this.m_leftIconType = leftIconType;
      this.m_ellipsisBmpRes = ellipsisBmpResource;
      this.m_ellipsisBmpType = ellipsisBmpType;
      this.m_textColor = textColor;
      this.m_fullView = fullView;
      this.m_integralHeight = integralHeight;
      this.m_weight = weight;
    }

    public int DispId => this.m_dispid;

    public string ProgId => this.m_progID;

    public string LefIconResource => this.m_leftIconRes;

    public int LeftIconType => this.m_leftIconType;

    public string EllipsisBmpResource => this.m_ellipsisBmpRes;

    public int EllipsisBmpType => this.m_ellipsisBmpType;

    public int TextColor => this.m_textColor;

    public bool IsFullView
    {
      // The flag is marshaled as a single byte when the getter is called across interop.
      [return: MarshalAs(UnmanagedType.U1)]
      get => this.m_fullView;
    }

    public int IntegralHeight => this.m_integralHeight;

    public int Weight => this.m_weight;
  }
}
