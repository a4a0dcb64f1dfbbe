using System;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.Windows;

namespace Autodesk.AutoCAD.Windows
{
  unsafe public partial class ContextMenuExtension
  {
    /// <summary>
    /// Attaches the native half that puts this extension's items in the application's menu (a
    /// null class) or in the menu of objects of the class.
    /// </summary>
    internal void Register(RXClass rxClass)
    {
      m_imp = ContextMenuExtImpl.New(this, rxClass);
    }

    internal void Unregister()
    {
      ContextMenuExtImpl.Delete(m_imp);
      m_imp = null;
    }
  }
}

namespace Autodesk.AutoCAD.ApplicationServices
{
  public sealed partial class Application
  {
    public static void AddDefaultContextMenuExtension(ContextMenuExtension menuExtension)
    {
      menuExtension.Register(null);
    }

    public static void RemoveDefaultContextMenuExtension(ContextMenuExtension menuExtension)
    {
      menuExtension.Unregister();
    }

    public static void AddObjectContextMenuExtension(RXClass rxClass, ContextMenuExtension menuExtension)
    {
      menuExtension.Register(rxClass);
    }

    public static void RemoveObjectContextMenuExtension(RXClass rxClass, ContextMenuExtension menuExtension)
    {
      menuExtension.Unregister();
    }
  }
}
