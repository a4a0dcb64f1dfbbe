/*
 * A ToolStripSystemRenderer shared through two instances: Dialog draws with system defaults, and
 * Palette colors and draws items from the current palette theme. Besides drawing, it rescales
 * drop-down menus to system DPI by calling a non-public method through reflection. On the first
 * button of a tool strip it also registers that strip, so that a minimum thickness of 24 scaled
 * units is set on a later layout. _initialize carries that per-strip state: boxed false while the
 * size is pending, null once set. The entry is removed when the strip is disposed.
 */
using Autodesk.Windows;
using Autodesk.Windows.Forms;
using Autodesk.Windows.Interop;
using Autodesk.Windows.Themes;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

#nullable disable
namespace Autodesk.AutoCAD.Internal.Forms
{
  public class ToolStripDefaultRenderer : ToolStripSystemRenderer
  {
    /// <summary>
    /// Non-public ToolStripDropDownMenu method, looked up once by name with a single int parameter.
    /// </summary>
    private static readonly MethodInfo _resetScaling = typeof (ToolStripDropDownMenu).GetMethod("ResetScaling", BindingFlags.Instance | BindingFlags.NonPublic, (Binder) null, new Type[1]
    {
      typeof (int)
    }, (ParameterModifier[]) null);
    private static readonly ToolStripDefaultRenderer _dialog = new ToolStripDefaultRenderer(false);
    private static readonly ToolStripDefaultRenderer _palette = new ToolStripDefaultRenderer(true);
    /// <summary>
    /// Weak keys, so a registered strip can still be collected. The value encodes pending (false)
    /// or done (null).
    /// </summary>
    private static readonly ConditionalWeakTable<ToolStrip, object> _initialize = new ConditionalWeakTable<ToolStrip, object>();
    /// <summary>
    /// Check-mark polyline in unscaled units. OnRenderItemCheck offsets, scales and positions it.
    /// </summary>
    private static PointF[] _checkGeometry = new PointF[3]
    {
      new PointF(1.5f, 6f),
      new PointF(5.5f, 9.5f),
      new PointF(10.5f, 1.5f)
    };
    private bool _themed;

    private void OnDisposed(object sender, EventArgs e)
    {
      // Handlers are removed only when this strip actually had an entry.
      if (!(sender is ToolStrip key) || !_initialize.Remove(key))
        return;
      key.Disposed -= new EventHandler(this.OnDisposed);
      key.Layout -= new LayoutEventHandler(this.OnLayout);
    }

    private void OnLayout(object sender, LayoutEventArgs e)
    {
      object obj;
      // Acts only on the strip's own layout while its entry is still pending. A non-null boxed
      // false means pending, and null means done.
      if (!(sender is ToolStrip control) || control != e.AffectedControl || !_initialize.TryGetValue(control, out obj) || obj == null)
        return;
      System.Nullable<ScaleFactor2D> local = ControlExtensions.FindContainerAbsoluteScaleFactor((Control) control, new System.Nullable<ScaleFactor2D>());
      // With no scale factor found yet, the handler stays attached and the next layout tries
      // again.
      if (!local.HasValue)
        return;
      control.Layout -= new LayoutEventHandler(this.OnLayout);
      Size minimumSize = control.MinimumSize;
      // A horizontal strip gets its minimum height set from the Y factor; any other orientation
      // gets its minimum width set from X. The other dimension is kept.
      control.MinimumSize = control.Orientation != Orientation.Horizontal ? new Size(24 * local.Value.X, minimumSize.Height) : new Size(minimumSize.Width, 24 * local.Value.Y);
      // Marked done. Layout is already unhooked, but Disposed stays attached so the entry is
      // removed later.
      _initialize.AddOrUpdate(control, (object) null);
    }

    public static ToolStripDefaultRenderer Dialog => ToolStripDefaultRenderer._dialog;

    public static ToolStripDefaultRenderer Palette => ToolStripDefaultRenderer._palette;

    public bool Themed => this._themed;

    /// <summary>
    /// Protected, so within this class only the Dialog and Palette instances exist.
    /// </summary>
    protected ToolStripDefaultRenderer(bool themed) => this._themed = themed;

    protected override void Initialize(ToolStrip toolStrip)
    {
      base.Initialize(toolStrip);
      if (!(toolStrip is ToolStripDropDownMenu))
        return;
      // The system DPI value is converted through double to the int that ResetScaling expects.
      ToolStripDefaultRenderer._resetScaling.Invoke((object) toolStrip, new object[1]
      {
        (object) (int) (double) DpiValue.System
      });
    }

    protected override void InitializeItem(ToolStripItem item)
    {
      base.InitializeItem(item);
      if (!(item is ToolStripButton))
        return;
      item.Margin = Padding.Empty;
      ToolStrip owner = item.Owner;
      // TryAdd fails for a strip that is already registered, so each strip's handlers are attached
      // once even with many buttons.
      if (owner == null || !ToolStripDefaultRenderer._initialize.TryAdd(owner, (object) false))
        return;
      owner.Disposed += new EventHandler(this.OnDisposed);
      owner.Layout += new LayoutEventHandler(this.OnLayout);
    }

    protected override void OnRenderArrow(ToolStripArrowRenderEventArgs e)
    {
      if (this._themed)
        e.ArrowColor = ThemeManager.Instance.CurrentPaletteTheme.ComboBoxArrowColor.ToSDColor();
      base.OnRenderArrow(e);
    }

    protected override void OnRenderButtonBackground(ToolStripItemRenderEventArgs e)
    {
      if (!this._themed)
      {
        base.OnRenderButtonBackground(e);
      }
      else
      {
        Color color;
        // Pressed wins over selected. Items in neither state get no background at all when themed.
        if (e.Item.Pressed)
          color = ThemeManager.Instance.CurrentPaletteTheme.SquareButtonClickBackgroundTopColor.ToSDColor();
        else if (e.Item.Selected)
          color = ThemeManager.Instance.CurrentPaletteTheme.SquareButtonHoverBackgroundTopColor.ToSDColor();
        else
          return;
        int width = e.Item.Width;
        int height = e.Item.Height;
        using (SolidBrush brush = new SolidBrush(color))
          e.Graphics.FillRectangle((Brush) brush, 0, 0, width, height);
      }
    }

    protected override void OnRenderItemCheck(ToolStripItemImageRenderEventArgs e)
    {
      if (!this._themed)
      {
        base.OnRenderItemCheck(e);
      }
      else
      {
        int y = e.ImageRectangle.Y;
        int x = e.ImageRectangle.X;
        ScaleFactor2D scaleFactor2D = ControlExtensions.FindContainerAbsoluteScaleFactor((Control) e.ToolStrip);
        PointF[] pointFArray = new PointF[3];
        for (int index = 0; index < pointFArray.Length; ++index)
        {
          // Each point is shifted by (+6, +1), scaled, then moved to the image rectangle. At scale
          // 1 with an image origin of (2,3), point (1.5,6) lands at (9.5,10).
          float num1 = (float) ((double) ((ToolStripDefaultRenderer._checkGeometry[index].Y + 1f) * scaleFactor2D.Y) + (double) y);
          float num2 = (float) ((double) ((ToolStripDefaultRenderer._checkGeometry[index].X + 6f) * scaleFactor2D.X) + (double) x);
          pointFArray[index] = new PointF(num2, num1);
        }
        e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
        Graphics graphics = e.Graphics;
        Color color = ThemeManager.Instance.CurrentPaletteTheme.MenuCheckMarkColor.ToSDColor();
        // Stroke width scales with the horizontal factor: 2 units at scale 1.
        float num3 = 2f * scaleFactor2D.X;
        using (Pen pen = new Pen(color, num3))
          graphics.DrawLines(pen, pointFArray);
      }
    }

    protected override void OnRenderItemText(ToolStripItemTextRenderEventArgs e)
    {
      if (this._themed)
        e.TextColor = ThemeManager.Instance.CurrentPaletteTheme.ControlTextColor.ToSDColor();
      base.OnRenderItemText(e);
    }

    protected override void OnRenderMenuItemBackground(ToolStripItemRenderEventArgs e)
    {
      if (!this._themed)
      {
        base.OnRenderMenuItemBackground(e);
      }
      else
      {
        // When themed, unselected menu items draw no background.
        if (!e.Item.Selected)
          return;
        int width = e.Item.Width;
        int height = e.Item.Height;
        using (SolidBrush brush = new SolidBrush(ThemeManager.Instance.CurrentPaletteTheme.MenuItemHoverBackgroundTopColor.ToSDColor()))
          e.Graphics.FillRectangle((Brush) brush, 0, 0, width, height);
      }
    }

    protected override void OnRenderSeparator(ToolStripSeparatorRenderEventArgs e)
    {
      if (!this._themed)
      {
        base.OnRenderSeparator(e);
      }
      else
      {
        ScaleFactor2D scaleFactor2D = ControlExtensions.FindContainerAbsoluteScaleFactor((Control) e.ToolStrip);
        // Line thickness is the horizontal scale factor rounded to the nearest whole pixel.
        int num1 = scaleFactor2D.X.ToInt32(ScaleFactorRounding.Nearest);
        if (e.ToolStrip is ToolStripDropDownMenu)
        {
          int width = e.Item.Width;
          // Centered by integer division: an item 7 high with thickness 1 gets its line at y = 3.
          int num2 = (e.Item.Height - num1) / 2;
          using (SolidBrush brush = new SolidBrush(ThemeManager.Instance.CurrentPaletteTheme.MenuSeparatorColor.ToSDColor()))
            e.Graphics.FillRectangle((Brush) brush, 0, num2, width, num1);
        }
        else if (e.Vertical)
        {
          int height = e.Item.Height;
          int num3 = (e.Item.Width - num1) / 2;
          using (SolidBrush brush = new SolidBrush(ThemeManager.Instance.CurrentPaletteTheme.ToolbarBorderColor.ToSDColor()))
            e.Graphics.FillRectangle((Brush) brush, num3, 0, num1, height);
        }
        else
        {
          int width = e.Item.Width;
          int num4 = (e.Item.Height - num1) / 2;
          using (SolidBrush brush = new SolidBrush(ThemeManager.Instance.CurrentPaletteTheme.ToolbarBorderColor.ToSDColor()))
            e.Graphics.FillRectangle((Brush) brush, 0, num4, width, num1);
        }
      }
    }

    protected override void OnRenderToolStripBackground(ToolStripRenderEventArgs e)
    {
      if (!this._themed)
      {
        base.OnRenderToolStripBackground(e);
      }
      else
      {
        // When themed, only drop-down menus get a background fill, and other strips are left
        // unpainted here.
        if (!(e.ToolStrip is ToolStripDropDownMenu))
          return;
        using (SolidBrush brush = new SolidBrush(ThemeManager.Instance.CurrentPaletteTheme.MenuBackgroundColor.ToSDColor()))
          e.Graphics.FillRectangle((Brush) brush, e.AffectedBounds);
      }
    }

    protected override void OnRenderToolStripBorder(ToolStripRenderEventArgs e)
    {
      if (!this._themed)
      {
        // In both modes a border is drawn only for drop-down menus.
        if (!(e.ToolStrip is ToolStripDropDownMenu))
          return;
        base.OnRenderToolStripBorder(e);
      }
      else
      {
        if (!(e.ToolStrip is ToolStripDropDownMenu))
          return;
        Rectangle affectedBounds = e.AffectedBounds;
        ScaleFactor2D scaleFactor2D = ControlExtensions.FindContainerAbsoluteScaleFactor((Control) e.ToolStrip);
        int num = scaleFactor2D.X.ToInt32(ScaleFactorRounding.Nearest);
        using (SolidBrush brush = new SolidBrush(ThemeManager.Instance.CurrentPaletteTheme.MenuOuterBorderColor.ToSDColor()))
        {
          // Four strips of the scaled thickness along the top, left, bottom and right edges of the
          // affected bounds.
          e.Graphics.FillRectangle((Brush) brush, affectedBounds.X, affectedBounds.Y, affectedBounds.Width, num);
          e.Graphics.FillRectangle((Brush) brush, affectedBounds.X, affectedBounds.Y, num, affectedBounds.Height);
          e.Graphics.FillRectangle((Brush) brush, affectedBounds.X, affectedBounds.Bottom - num, affectedBounds.Width, num);
          e.Graphics.FillRectangle((Brush) brush, affectedBounds.Right - num, affectedBounds.Y, num, affectedBounds.Height);
        }
      }
    }
  }
}
