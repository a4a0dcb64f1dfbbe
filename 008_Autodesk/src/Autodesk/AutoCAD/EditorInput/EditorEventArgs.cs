using System;
using System.Linq;
using System.Runtime.InteropServices;

using geo = Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.ApplicationServices;

using AcPERDC = Autodesk.AutoCAD.Runtime.ErrorStatus;

namespace Autodesk.AutoCAD.EditorInput
{
  //Arguments for the double prompt ending/ended events
  public sealed class PromptDoubleOptionsEventArgs: EventArgs
  {
    PromptDoubleOptions m_options;

    internal PromptDoubleOptionsEventArgs(PromptDoubleOptions options)
    {
      m_options = options;
    }

    //Returns the prompt options
    public PromptDoubleOptions Options { get { return m_options; } }
  }


  //Argument for the double prompt ending/ended events
  public sealed class PromptDoubleResultEventArgs: EventArgs
  {
    PromptDoubleResult m_result;

    internal PromptDoubleResultEventArgs(PromptDoubleResult result)
    {
      m_result = result;
    }

    //Returns the prompt result
    public PromptDoubleResult Result { get { return m_result; } }
  }


  //Arguments for the enity prompt ending/ended events
  public sealed class PromptEntityOptionsEventArgs: EventArgs
  {
    PromptEntityOptions m_options;

    internal PromptEntityOptionsEventArgs(PromptEntityOptions options)
    {
      m_options = options;
    }

    //Returns the prompt options
    public PromptEntityOptions Options { get { return m_options; } }
  }


  //Arguments for the integer prompt ending/ended events
  public sealed class PromptIntegerOptionsEventArgs: EventArgs
  {
    PromptIntegerOptions m_options;

    internal PromptIntegerOptionsEventArgs(PromptIntegerOptions options)
    {
      m_options = options;
    }

    //Returns the prompt options
    public PromptIntegerOptions Options { get { return m_options; } }
  }


  //Argument for the entity prompt ending/ended events
  public sealed class PromptEntityResultEventArgs: EventArgs
  {
    PromptEntityResult m_result;

    internal PromptEntityResultEventArgs(PromptEntityResult result)
    {
      m_result = result;
    }

    //Returns the prompt result
    public PromptEntityResult Result { get { return m_result; } }
  }


  //Argument for the integer prompt ending/ended events
  public sealed class PromptIntegerResultEventArgs: EventArgs
  {
    PromptIntegerResult m_result;

    internal PromptIntegerResultEventArgs(PromptIntegerResult result)
    {
      m_result = result;
    }

    //Returns the prompt result
    public PromptIntegerResult Result { get { return m_result; } }
  }


  //Arguments for the keyword prompt ending/ended events
  public sealed class PromptKeywordOptionsEventArgs: EventArgs
  {
    PromptKeywordOptions m_options;

    internal PromptKeywordOptionsEventArgs(PromptKeywordOptions options)
    {
      m_options = options;
    }

    //Returns the prompt options
    public PromptKeywordOptions Options { get { return m_options; } }
  }


  //Arguments for the nested entity prompt ending/ended events
  public sealed class PromptNestedEntityOptionsEventArgs: EventArgs
  {
    PromptNestedEntityOptions m_options;

    internal PromptNestedEntityOptionsEventArgs(PromptNestedEntityOptions options)
    {
      m_options = options;
    }

    //Returns the prompt options
    public PromptNestedEntityOptions Options { get { return m_options; } }
  }


  //Arguments for the point prompt ending/ended events
  public sealed class PromptPointOptionsEventArgs: EventArgs
  {
    PromptPointOptions m_options;

    internal PromptPointOptionsEventArgs(PromptPointOptions options)
    {
      m_options = options;
    }

    //Returns the prompt options
    public PromptPointOptions Options { get { return m_options; } }
  }


  //Argument for the distance prompt ended event
  public sealed class PromptDistanceOptionsEventArgs: EventArgs
  {
    PromptDistanceOptions m_options;

    internal PromptDistanceOptionsEventArgs(PromptDistanceOptions options)
    {
      m_options = options;
    }

    //Returns the prompt options
    public PromptDistanceOptions Options { get { return m_options; } }
  }


  //Aurgument for the angle prompt ending/ended events
  public sealed class PromptAngleOptionsEventArgs: EventArgs
  {
    PromptAngleOptions m_options;

    internal PromptAngleOptionsEventArgs(PromptAngleOptions options)
    {
      m_options = options;
    }

    //Returns the prompt options
    public PromptAngleOptions Options { get { return m_options; } }
  }


  //Argument for the point prompt ending/ended events
  public sealed class PromptPointResultEventArgs: EventArgs
  {
    PromptPointResult m_result;

    internal PromptPointResultEventArgs(PromptPointResult result)
    {
      m_result = result;
    }

    //Returns the prompt result
    public PromptPointResult Result { get { return m_result; } }
  }


  //Arguments for the string prompt ending/ended events
  public sealed class PromptStringOptionsEventArgs: EventArgs
  {
    PromptStringOptions m_options;

    internal PromptStringOptionsEventArgs(PromptStringOptions options)
    {
      m_options = options;
    }

    //Returns the prompt options
    public PromptStringOptions Options { get { return m_options; } }
  }


  //Argument for the string prompt ending/ended events
  public sealed class PromptStringResultEventArgs: EventArgs
  {
    /// <summary>
    /// The result is held as the base PromptResult type, not a string-specific result class.
    /// </summary>
    PromptResult m_result;

    internal PromptStringResultEventArgs(PromptResult result)
    {
      m_result = result;
    }

    //Returns the prompt result
    public PromptResult Result { get { return m_result; } }
  }


  //Argument for the nested entity prompt ending/ended events
  public sealed class PromptNestedEntityResultEventArgs: EventArgs
  {
    PromptNestedEntityResult m_result;

    internal PromptNestedEntityResultEventArgs(PromptNestedEntityResult result)
    {
      m_result = result;
    }

    //Returns the prompt result
    public PromptNestedEntityResult Result { get { return m_result; } }
  }


  //Arguments for the selection prompt ending/ended events
  public sealed partial class PromptSelectionOptionsEventArgs: EventArgs
  {
    PromptSelectionOptions m_options;
    geo.Point3d[] m_points;
    SelectionFilter m_filter;

    /// <summary>
    /// Points and filter are converted once, here. The native array and resbuf pointers are not
    /// kept, so they need to be valid only during this call.
    /// </summary>
    internal unsafe PromptSelectionOptionsEventArgs(PromptSelectionOptions options, AcGePoint3dArray* points,resbuf* entMask)
    {
      m_options = options;
      m_points = Marshaler.ToPoint3dArray(points);
      m_filter = new SelectionFilter(entMask);
    }

    /// <summary>
    /// This returns the same array instance on every call, so changes made by one handler are seen
    /// by any later caller.
    /// </summary>
    public geo.Point3d[] GetPoints() { return m_points; }

    //Returns the prompt options
    public PromptSelectionOptions Options { get { return m_options; } }


    public SelectionFilter Filter { get { return m_filter; } }
  }


  //Argument for the selection set inclusion/removal events
  public sealed class SelectionAddedEventArgs: EventArgs, IDisposable
  {
    SelectionSetEventContextMarshalled m_addedObjects;
    SelectionFlags m_flags;
    SelectionSetEventContextMarshalled m_selection;
    unsafe AcEdSelectionSetService* m_selSetService;

    /// <summary>
    /// Both selection wrappers share the same service and differ only in their last argument. The
    /// int flags are cast without validation, so bits with no SelectionFlags name pass through
    /// unchanged.
    /// </summary>
    internal unsafe SelectionAddedEventArgs(int ssgetFlags, AcEdSelectionSetService* service, AcEdSelectionSet* selectionSet, AcEdSelectionSet* subSelectionSet)
    {
      m_addedObjects = new SelectionSetEventContextMarshalled(subSelectionSet, service, true);
      m_flags = (SelectionFlags)ssgetFlags;
      m_selection = new SelectionSetEventContextMarshalled(selectionSet, service, false);
      m_selSetService = service;
    }

    /// <summary>
    /// Disposes both wrappers and drops the service pointer. The null checks cover wrappers that
    /// were never created.
    /// </summary>
    private unsafe void xDispose()
    {
      if (m_addedObjects != null)
        m_addedObjects.Dispose();
      if (m_selection != null)
        m_selection.Dispose();

      m_selSetService = (AcEdSelectionSetService*)0;
    }

    //The state of the flags to be used when this event is fired.
    public SelectionFlags Flags { get { return m_flags; } }

    //The selection set at the time the event was fired
    public SelectionSet Selection { get { return m_selection; } }

    //The set of items that was added to Selection
    public SelectionSet AddedObjects { get { return m_addedObjects; } }

    /// <summary>
    /// With disposing false nothing is released; the public Dispose always passes true.
    /// </summary>
    protected void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
      if (disposing)
        xDispose();
    }

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }
  }

  //Argument for the selection set removal event.
  public sealed class SelectionRemovedEventArgs: EventArgs, IDisposable
  {
    SelectionFlags m_flags;
    SelectionSetEventContextMarshalled m_selection;
    SelectionSetEventContextMarshalled m_removedObjects;
    unsafe AcEdIntArray* m_pRemoveIndeces;
    unsafe AcEdVoidPtrArray* m_pRemoveSubentIndeces;

    /// <summary>
    /// The two index arrays are stored as raw pointers with no copy made, so they stay valid only
    /// while the native arrays live.
    /// </summary>
    internal unsafe SelectionRemovedEventArgs(int ssgetFlags, AcEdSelectionSetService* service, AcEdSelectionSet* selectionSet,
                                              AcEdSelectionSet* subSelectionSet, AcEdIntArray* removeIndexes, AcEdVoidPtrArray* removeSubentIndeces)
    {
      m_flags = (SelectionFlags)ssgetFlags;
      m_selection = new SelectionSetEventContextMarshalled(selectionSet, service, false);
      m_removedObjects = new SelectionSetEventContextMarshalled(subSelectionSet, service, true);
      m_pRemoveIndeces = removeIndexes;
      m_pRemoveSubentIndeces = removeSubentIndeces;
    }

    /// <summary>
    /// Disposes the wrappers first, then drops the borrowed index pointers.
    /// </summary>
    private unsafe void xDispose()
    {
      if (m_removedObjects != null)
        m_removedObjects.Dispose();
      if (m_selection != null)
        m_selection.Dispose();

      m_pRemoveIndeces = (AcEdIntArray*)0;
      m_pRemoveSubentIndeces = (AcEdVoidPtrArray*)0;

    }

    //The state of the flags to be used when this event is fired.
    public SelectionFlags Flags { get { return m_flags; } }

    //The selection set at the time the event was fired.
    public SelectionSet Selection { get { return m_selection; } }

    //The items that are being removed from Selection
    public SelectionSet RemovedObjects { get { return m_removedObjects; } }

    protected void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
      if (disposing)
        xDispose();
    }

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }
  }

  //Arguments for the entity prompt ending events
  public sealed class PromptForEntityEndingEventArgs: EventArgs, IDisposable
  {
    PromptEntityResult m_result;
    unsafe AcEdSelectionSetService* m_selSetService;

    /// <summary>
    /// Only the service pointer is held here; disposal clears it and leaves Result untouched.
    /// </summary>
    internal unsafe PromptForEntityEndingEventArgs(PromptEntityResult result, AcEdSelectionSetService* service)
    {
      m_result = result;
      m_selSetService = service;
    }

    private unsafe void xDispose()
    {
      m_selSetService = (AcEdSelectionSetService*)0;
    }

    //Returns the prompt result
    public PromptEntityResult Result { get { return m_result; } }

    protected void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
      if (disposing)
        xDispose();
    }

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }
  }

  //Arguments for the selection prompt ending event.
  public sealed class PromptForSelectionEndingEventArgs: EventArgs, IDisposable
  {
    SelectionFlags m_flags;
    SelectionSetEventContextMarshalled m_selection;
    unsafe AcEdSelectionSetService* m_selSetService;

    /// <summary>
    /// The flags are cast from int unchecked, as in SelectionAddedEventArgs.
    /// </summary>
    internal unsafe PromptForSelectionEndingEventArgs(Acad.PromptStatus returnStatus, int ssgetFlags, AcEdSelectionSetService* service, AcEdSelectionSet* selectionSet)
    {
      m_flags = (SelectionFlags)ssgetFlags;
      m_selection = new SelectionSetEventContextMarshalled(selectionSet, service, false);
      m_selSetService = service;
    }

    private unsafe void xDispose()
    {
      if (m_selection != null)
        m_selection.Dispose();
      m_selSetService = (AcEdSelectionSetService*)0;
    }

    //The state of the flags which will be used when this event is handled
    public SelectionFlags Flags { get { return m_flags; } }

    //The selection set at the time the event was fired
    public SelectionSet Selection { get { return m_selection; } }

    protected void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
      if (disposing)
        xDispose();
    }

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }
  }

  //Argument for the selection prompt ending/ended events
  public sealed class PromptSelectionResultEventArgs: EventArgs
  {
    PromptSelectionResult m_result;

    internal PromptSelectionResultEventArgs(PromptSelectionResult result)
    {
      m_result = result;
    }

    //Returns the prompt result
    public PromptSelectionResult Result { get { return m_result; } }
  }

  public sealed class RolloverEventArgs: EventArgs
  {
    FullSubentityPath m_subentPath;
    FullSubentityPath m_highlightPath;

    /// <summary>
    /// Both paths are copied into managed objects here, so neither native pointer is kept. The
    /// Highlighted setter replaces only this managed copy.
    /// </summary>
    internal unsafe RolloverEventArgs(AcDbFullSubentPath* subEntityPath, AcDbFullSubentPath* highlightPath)
    {
      m_subentPath = Marshaler.CopyToManagedFullSubentityPath((IntPtr)subEntityPath);
      m_highlightPath = Marshaler.CopyToManagedFullSubentityPath((IntPtr)highlightPath);
    }
    //Gets the subentity path of the item that the cursor is currently passing over.
    public FullSubentityPath Picked { get { return m_subentPath; } }
    //Gets or sets the subentity path to highlight in the graphics window.
    public FullSubentityPath Highlighted
    {
      get { return m_highlightPath; }
      set { m_highlightPath = value; }
    }
  }

  public sealed class DraggingEventArgs: EventArgs
  {
    String m_prompt;

    //Initializes a new instance of the DraggingEventArgs class
    public DraggingEventArgs(String prompt)
    {
      m_prompt = prompt;
    }

    //Returns the prompt that determines dragging continues
    public String Prompt { get { return m_prompt; } }
  }

  public sealed partial class DraggingEndedEventArgs: EventArgs
  {
    PromptStatus m_status;
    Geometry.Point3d m_pickPoint;
    Geometry.Vector3d m_offset;

    public PromptStatus Status { get { return m_status; } }

    //Gets the new point
    public Geometry.Point3d PickPoint { get { return m_pickPoint; } }

    //Gets a offset vector
    public Geometry.Vector3d Offset { get { return m_offset; } }
  }
}
