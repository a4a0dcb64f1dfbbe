/*
 * Publishes CellSelected notifications through one lazily created TableSubSelectFilter instance.
 * Internal code calls FireCellSelected with a table id and two flags. When any handler is
 * subscribed, it packs these into a TableSubSelectFilterEventArgs and invokes the handler chain
 * synchronously, with the instance as sender.
 */
using System;
using System.Runtime.InteropServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.Internal.Reactors
{
  /// <summary>
  /// Read-only once built: only the internal constructor sets the fields. The public parameterless
  /// constructor leaves TableId at its default and both flags false.
  /// </summary>
  public sealed class TableSubSelectFilterEventArgs : System.EventArgs
  {
    private ObjectId mTableId;
    private bool mSelected;
    private bool mReposition;

    internal TableSubSelectFilterEventArgs(ObjectId tableId, [MarshalAs(UnmanagedType.U1)] bool selected, [MarshalAs(UnmanagedType.U1)] bool reposition)
    {
      mTableId = tableId;
      mSelected = selected;
      mReposition = reposition;
    }

    public TableSubSelectFilterEventArgs() : base()
    {
    }

    public ObjectId TableId
    {
      get { return mTableId; }
    }

    public bool Selected
    {
      [return: MarshalAs(UnmanagedType.U1)]
      get { return mSelected; }
    }

    public bool Reposition
    {
      [return: MarshalAs(UnmanagedType.U1)]
      get { return mReposition; }
    }
  }

  public class TableSubSelectFilter
  {
    private TableSubSelectFilter() {}

    static TableSubSelectFilter m_this;

    private TableSubSelectFilterEventHandler m_CellSelectedEvent;

    /// <summary>
    /// Notifies clients of changes in table subselect filter
    /// </summary>
    ///
    public event TableSubSelectFilterEventHandler CellSelected
    {
      // The custom accessors combine handlers into the private delegate field that
      // FireCellSelected reads.
      add
      {
        m_CellSelectedEvent += value;
        GC.KeepAlive(this);
      }
      remove
      {
        m_CellSelectedEvent -= value;
        GC.KeepAlive(this);
      }
    }

    internal void FireCellSelected(ObjectId tableId, [MarshalAs(UnmanagedType.U1)] bool selected, [MarshalAs(UnmanagedType.U1)] bool reposition)
    {
      // With no subscribers, no event args are allocated and the null delegate is never invoked.
      if (m_CellSelectedEvent != null)
      {
        TableSubSelectFilterEventArgs e = new TableSubSelectFilterEventArgs(tableId, selected, reposition);
        m_CellSelectedEvent(this, e);
      }
    }

    public static TableSubSelectFilter Instance()
    {
      if (m_this == null)
        m_this = new TableSubSelectFilter();
      return m_this;
    }
  }
}
