/*
 * Gives managed code the native command state and keeps one command-line monitor per open
 * document. A singleton, created on first use, holds the list of monitors. GetCommandLineMonitor
 * finds a monitor by the document's native pointer, or creates and stores one on the first
 * request. RemoveCommandLineMonitor drops a monitor from the list and calls its GoodBye. The query
 * methods read the active-command bits, flags and nesting depth directly from native calls, and
 * SelectOperationEventArgs is a read-only record of one selection operation.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.Internal.PreviousInput
{
  public class SelectOperationEventArgs : global::System.EventArgs
  {
    private SelectionMode m_mode;

    private bool m_isAdding;

    private bool m_isSubSelection;

    private bool m_isCancel;

    private bool m_isCrossingBox;

    private int m_nSelectionFlags;

    private Point3dCollection m_points;

    private string m_groupName;

    internal SelectOperationEventArgs(SelectionMode mode, [MarshalAs(UnmanagedType.U1)] bool bIsAdding, [MarshalAs(UnmanagedType.U1)] bool bIsSubSelection, [MarshalAs(UnmanagedType.U1)] bool bIsCancel, [MarshalAs(UnmanagedType.U1)] bool bIsCrossingBox, int ssgetFlags, Point3dCollection points, string groupName)
    {
      m_mode = mode;
      m_isAdding = bIsAdding;
      m_isSubSelection = bIsSubSelection;
      m_isCancel = bIsCancel;
      m_isCrossingBox = bIsCrossingBox;
      m_nSelectionFlags = ssgetFlags;
      m_points = points;
      m_groupName = groupName;
    }

    /// <summary>
    /// Leaves every field at its default: false flags, zero selection flags, and null points and
    /// group name.
    /// </summary>
    protected SelectOperationEventArgs()
    {
    }

    public SelectionMode SelectionMode => m_mode;

    public bool IsAdding
    {
      [return: MarshalAs(UnmanagedType.U1)]
      get => m_isAdding;
    }

    public bool IsSubSelection
    {
      [return: MarshalAs(UnmanagedType.U1)]
      get => m_isSubSelection;
    }

    public Point3dCollection Points => m_points;

    public bool IsCancel
    {
      [return: MarshalAs(UnmanagedType.U1)]
      get => m_isCancel;
    }

    public bool IsCrossingBox
    {
      [return: MarshalAs(UnmanagedType.U1)]
      get => m_isCrossingBox;
    }

    public int SelectionFlags => m_nSelectionFlags;

    public string GroupName => m_groupName;
  }
  public class CommandLineMonitorServices
  {
    private static CommandLineMonitorServices mThis;

    private ArrayList m_cmdLineMonitors;

    private CommandLineMonitorServices()
    {
      m_cmdLineMonitors = new ArrayList();
    }

    /// <summary>
    /// Created on the first call; every later call returns the same object and its monitor list.
    /// </summary>
    public static CommandLineMonitorServices Instance()
    {
      if (mThis == null)
      {
        mThis = new CommandLineMonitorServices();
      }
      return mThis;
    }

    public int CommandActiveBits()
    {
      uint result = Module1.acedCommandActive();
      GC.KeepAlive(this);
      return (int)result;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public bool IsCurrentCommandTransparent()
    {
      // Only bit 1 of the command-active value decides the result: 3 (binary 11) gives (3 >> 1) &
      // 1 = 1, which is true, while 1 gives 0, which is false.
      uint result = (Module1.acedCommandActive() >> 1) & 1u;
      GC.KeepAlive(this);
      return (byte)result != 0;
    }

    public CommandFlags ActiveCommandFlags()
    {
      // The unsigned native result is reinterpreted through int as CommandFlags, which keeps its
      // bit pattern.
      uint result = Module1.acedGetActiveCommandFlags(-1);
      GC.KeepAlive(this);
      return (CommandFlags)(int)result;
    }

    public int CommandNestedDepth()
    {
      int acedGetCommandNestedDepth = Module1.acedGetCommandNestedDepth();
      GC.KeepAlive(this);
      return acedGetCommandNestedDepth;
    }

    public unsafe CommandLineMonitor GetCommandLineMonitor(Document doc)
    {
      // A document without a native object returns null before the list is searched, so no monitor
      // is created for it.
      AcApDocument* ptr = (AcApDocument*)doc.UnmanagedObject.ToPointer();
      if (ptr == null)
      {
        GC.KeepAlive(this);
        return null;
      }
      // Linear search keyed on the native document pointer, so two Document wrappers around the
      // same native document share one monitor.
      for (int i = 0; i < m_cmdLineMonitors.Count; i++)
      {
        CommandLineMonitor commandLineMonitor = (CommandLineMonitor)m_cmdLineMonitors[i];
        if ((IntPtr)commandLineMonitor.documentPtr() == (IntPtr)ptr)
        {
          return commandLineMonitor;
        }
      }
      // On the first request for this document, the new monitor is stored so that later calls
      // return it.
      CommandLineMonitor commandLineMonitor2 = new CommandLineMonitor(ptr);
      m_cmdLineMonitors.Add(commandLineMonitor2);
      GC.KeepAlive(this);
      return commandLineMonitor2;
    }

    internal void RemoveCommandLineMonitor(CommandLineMonitor cmdLineMonitor)
    {
      // A monitor not found in the list is left alone there, but GoodBye is still called on it.
      int num = m_cmdLineMonitors.IndexOf(cmdLineMonitor);
      if (num >= 0 && m_cmdLineMonitors.Count > 0)
      {
        m_cmdLineMonitors.RemoveAt(num);
      }
      cmdLineMonitor.GoodBye();
      GC.KeepAlive(this);
    }
  }
}
