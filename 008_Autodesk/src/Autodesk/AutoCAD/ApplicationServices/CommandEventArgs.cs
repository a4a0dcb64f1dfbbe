/*
 * Event-argument classes for document, command, system-variable, window-message and double-click
 * notifications, each holding values fixed by an internal constructor and exposed through
 * read-only properties. Two of them also carry data back to the code that raises the event:
 * DocumentBeginCloseEventArgs collects a veto from handlers, and PreTranslateMessageEventArgs lets
 * handlers replace the message and mark it handled. The bool members are marshalled as one-byte
 * values.
 */
using System;
using System.Runtime.InteropServices;

using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;

namespace Autodesk.AutoCAD.ApplicationServices
{
  //The arguments for CommandEnded, CommandCancelled, CommandFailed
  public sealed class CommandEventArgs: EventArgs
  {
    string m_globalcommandname;
    internal CommandEventArgs(string globalcommandname) { m_globalcommandname = globalcommandname; }

    /// <summary>
    /// The public constructor sets no name, so GlobalCommandName then returns null.
    /// </summary>
    public CommandEventArgs() { }

    public string GlobalCommandName { get { return m_globalcommandname; } }
  }

  public sealed class DrawingOpenEventArgs: EventArgs
  {
    String m_filename;
    Document m_document;
    internal DrawingOpenEventArgs(Document document, String filename)
    {
      m_filename = filename;
      m_document = document;
    }
    public String FileName { get { return m_filename; } }
    /// <summary>
    /// The database is not stored; it is requested from the document each time the property is
    /// read, so it reflects the document at that moment rather than at construction.
    /// </summary>
    public Database Database { get { return m_document.TryGetDatabase(); } }
  }

  public sealed class DocumentBeginCloseEventArgs: EventArgs
  {
    private bool m_veto;

    public DocumentBeginCloseEventArgs() : base()
    {
      m_veto = false;
    }

    /// <summary>
    /// Setting the veto is one-way: no member clears it, so once any handler calls Veto this
    /// instance stays vetoed.
    /// </summary>
    public void Veto()
    {
      m_veto = true;
    }

    /// <summary>
    /// Internal, so only this assembly can read the veto; U1 marshals the bool as a single byte.
    /// </summary>
    internal bool IsVetoed { [return: MarshalAs(UnmanagedType.U1)] get { return m_veto; } }
  }


  public sealed class UnknownCommandEventArgs: EventArgs
  {
    String m_globalcommandname;

    internal UnknownCommandEventArgs(string globalcommandname)
    {
      m_globalcommandname = globalcommandname;
    }

    public String GlobalCommandName { get { return m_globalcommandname; } }
  }


  public sealed class LispWillStartEventArgs: EventArgs
  {
    String m_firstline;

    internal LispWillStartEventArgs(string firstline)
    {
      m_firstline = firstline;
    }

    public String FirstLine { get { return m_firstline; } }
  }


  public sealed class DocumentActivationChangedEventArgs: EventArgs
  {
    bool m_newvalue;

    internal DocumentActivationChangedEventArgs([MarshalAs(UnmanagedType.U1)] bool newvalue)
    {
      m_newvalue = newvalue;
    }

    public bool NewValue { [return: MarshalAs(UnmanagedType.U1)] get { return m_newvalue; } }
  }


  public sealed class DocumentLockModeChangeVetoedEventArgs: EventArgs
  {
    string m_globalcommandname;
    Document m_document;

    internal DocumentLockModeChangeVetoedEventArgs(string globalcommandname,Document document)
    {
      m_globalcommandname = globalcommandname;
      m_document = document;
    }

    public Document Document { get { return m_document; } }

    public String GlobalCommandName { get { return m_globalcommandname; } }
  }

  public sealed class DocumentDestroyedEventArgs : EventArgs
  {
    // <summary>The document destroyed event is fired when a Document object is being destroyed. </summary>
    string m_filename;

    internal DocumentDestroyedEventArgs(string filename)
    {
      m_filename = filename;
    }

    public String FileName { get { return m_filename; } }
  }

  public sealed class SystemVariableChangedEventArgs: EventArgs
  {
    bool m_changed;
    String m_name;

    internal SystemVariableChangedEventArgs([MarshalAs(UnmanagedType.U1)] bool changed, String name)
    {
      m_changed = changed;
      m_name = name;
    }

    public String Name { get { return m_name; } }

    public bool Changed { [return: MarshalAs(UnmanagedType.U1)] get { return m_changed; } }
  }

  public sealed class SystemVariableChangingEventArgs: EventArgs
  {
    String m_name;
    internal SystemVariableChangingEventArgs(String name)
    {
      m_name = name;
    }

    public String Name { get { return m_name; } }
  }

  public sealed class PreTranslateMessageEventArgs: EventArgs
  {
    System.Windows.Interop.MSG m_msg;
    bool m_handled;

    internal PreTranslateMessageEventArgs(System.Windows.Interop.MSG pMsg)
    { 
      m_msg = pMsg;
      // Handled starts false, so the message counts as handled only if a handler sets it.
      m_handled = false; 
    }

    /// <summary>
    /// Unlike the other event arguments, Message is writable, so a handler can swap in a whole new
    /// MSG; being a struct, it is held by value.
    /// </summary>
    public System.Windows.Interop.MSG Message { get { return m_msg; } set {m_msg = value; } }

    public bool Handled { [return: MarshalAs(UnmanagedType.U1)] get { return m_handled; } [param: MarshalAs(UnmanagedType.U1)] set { m_handled = value; } }
  }

  public sealed class BeginDoubleClickEventArgs : EventArgs
  {
    //Defines the location where the double-click occurred.
    private Point3d m_location;

    internal BeginDoubleClickEventArgs(Point3d clickPoint)
    {
      // The point is stored as given; no coordinate conversion happens here.
      m_location = clickPoint;
    }

    //Gets (in WCS) the location where the double-click occurred.
    public Point3d Location { get { return m_location; } }
  }

} /* namespace Autodesk.AutoCAD.ApplicationServices */
