/*
 * Reads the host application's current color theme for managed UI. The static color properties
 * query the native theme instance on each access and convert the returned element color with
 * Color.FromArgb. CurrentTheme maps the native theme enum onto ColorThemeEnum. ColorThemeChanged
 * is an instance event, so subscribers attach to the single object from Instance(), and
 * FireColorThemeChanged raises it.
 */
using System;
using System.Collections.Generic;

namespace Autodesk.AutoCAD.Internal
{
  public sealed class ActiveThemeColor
  {
    public static ActiveThemeColor Instance()
    {
      // The single instance is created on the first call and returned on every later call.
      if(m_this == null)
        m_this = new ActiveThemeColor();

      return m_this;
    }

    private static ActiveThemeColor m_this;
    private ActiveThemeColor(){}

#pragma warning disable 1591
    public static unsafe System.Drawing.Color PaletteBackground
    {
      get
      {
        // The native color is cast to int and read by FromArgb(int) as a packed ARGB value.
        return System.Drawing.Color.FromArgb((int)NativeMethods.CAcColorTheme_getElementColor(NativeMethods.CAcColorTheme_instance(), CAcColorTheme.AcThemeElement.kColorTheme_PaletteBackground));
      }
    }
    public static unsafe System.Drawing.Color  InspectorItem
    {
      get
      {
        return System.Drawing.Color.FromArgb((int)NativeMethods.CAcColorTheme_getElementColor(NativeMethods.CAcColorTheme_instance(), CAcColorTheme.AcThemeElement.kColorTheme_InspectorItem));
      }
    }
    public static unsafe System.Drawing.Color InspectorBGHighlight
    {
      get
      {
        return System.Drawing.Color.FromArgb((int)NativeMethods.CAcColorTheme_getElementColor(NativeMethods.CAcColorTheme_instance(), CAcColorTheme.AcThemeElement.kColorTheme_InspectorBGHighlight));
      }
    }

    public static ColorThemeEnum CurrentTheme
    {
      get
      {
        // Dark is the preset result, so any native value other than the three listed cases also
        // yields Dark.
        ColorThemeEnum ret = ColorThemeEnum.Dark;

        switch(NativeMethods.CAcColorTheme_getCurrentTheme())
        {
          case AcColorThemeEnum.kColorTheme_Dark:
            ret = ColorThemeEnum.Dark;
            break;

          case AcColorThemeEnum.kColorTheme_Light:
            ret = ColorThemeEnum.Light;
            break;

          case AcColorThemeEnum.kColorTheme_User:
            ret = ColorThemeEnum.User;
            break;
        }
        
        return ret;
      }
    }

    public event ColorThemeChangedEventHandler ColorThemeChanged
    {
      add
      {
        m_ColorThemeChangedEvent = (ColorThemeChangedEventHandler)Delegate.Combine(m_ColorThemeChangedEvent, value);
        GC.KeepAlive(this);
      }
      remove
      {
        m_ColorThemeChangedEvent = (ColorThemeChangedEventHandler)Delegate.Remove(m_ColorThemeChangedEvent, value);
        GC.KeepAlive(this);
      }
    }
    internal void FireColorThemeChanged()
    {
      // The event is raised only when handlers exist, and it passes a new empty EventArgs.
      if (m_ColorThemeChangedEvent != null)
        m_ColorThemeChangedEvent(this, new EventArgs());
    }

    private ColorThemeChangedEventHandler m_ColorThemeChangedEvent;
  }
}
