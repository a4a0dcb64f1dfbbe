using System;

using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;

namespace Autodesk.AutoCAD.EditorInput 
{
/// <summary>
/// Provides an editor for AutoCAD documents.
/// </summary>
/// <remarks>
/// An instance of this class can be retrieved by the
/// <see cref="Autodesk.AutoCAD.ApplicationServices.Document.Editor">Document.Editor</see> property.
/// </remarks>
[Wrapper("AcEditor")]
public sealed partial class Editor : MarshalByRefObject
{
    // cached .NET side event handler objects
	PromptEntityResultEventHandler     m_pPromptedForEntityEvent;
	PromptNestedEntityResultEventHandler    m_pPromptedForNestedEntityEvent;
	PromptStringResultEventHandler     m_pPromptedForStringEvent;
	PromptDoubleResultEventHandler     m_pPromptedForDoubleEvent;
	EventHandler                       m_pLeavingQuiescentStateEvent;
	PromptKeywordOptionsEventHandler   m_pPromptingForKeywordEvent;
	PromptPointOptionsEventHandler     m_pPromptingForPointEvent;
	PromptPointResultEventHandler      m_pPromptedForCornerEvent;
	PromptIntegerOptionsEventHandler   m_pPromptingForIntegerEvent;
	PromptDoubleResultEventHandler     m_pPromptedForAngleEvent;
	PromptPointResultEventHandler      m_pPromptedForPointEvent;
	PromptIntegerResultEventHandler    m_pPromptedForIntegerEvent;
	PromptAngleOptionsEventHandler     m_pPromptingForAngleEvent;
	PromptNestedEntityOptionsEventHandler   m_pPromptingForNestedEntityEvent;
	EventHandler                       m_pEnteringQuiescentStateEvent;
	PromptPointOptionsEventHandler     m_pPromptingForCornerEvent;
	PromptDistanceOptionsEventHandler  m_pPromptingForDistanceEvent;
	PromptDoubleResultEventHandler     m_pPromptedForDistanceEvent;
	PromptStringOptionsEventHandler    m_pPromptingForStringEvent;
	PromptEntityOptionsEventHandler    m_pPromptingForEntityEvent;
	PromptStringResultEventHandler     m_pPromptedForKeywordEvent;
	PromptDoubleOptionsEventHandler    m_pPromptingForDoubleEvent;
	PromptSelectionOptionsEventHandler m_pPromptingForSelectionEvent;
	SelectionAddedEventHandler         m_pSelectionAddedEvent;
	PromptSelectionResultEventHandler  m_pPromptedForSelectionEvent;
	PromptForSelectionEndingEventHandler  m_pPromptForSelectionEndingEvent;
	PromptForEntityEndingEventHandler  m_pPromptForEntityEndingEvent;
	SelectionRemovedEventHandler       m_pSelectionRemovedEvent;
	RolloverEventHandler               m_pRolloverEvent;
	DraggingEventHandler               m_pDraggingEvent;
	DraggingEndedEventHandler          m_pDraggingEndedEvent;

    Document m_doc;

    unsafe AcMgPointFilter* m_pointFilter;
    unsafe AcMgPointMonitor* m_pointMonitor;
    unsafe AcMgInputContextReactor* m_contextReactor;

    internal unsafe Editor(Document doc)
    {
       // The document is stored once here and never reassigned.
       m_doc = doc;
       m_pointFilter = null;
       m_contextReactor = null;
    }

    #region Select Objects

    /// <summary>Prompts the user to select objects.</summary>
    /// <returns>
    /// The <b>SelectionSetIterator</b> object returned by the <b>ads_ssget</b> function. 
    /// </returns>
    public PromptSelectionResult GetSelection(PromptSelectionOptions options)
    {
        // Passing a null filter means the selection is not narrowed by any filter criteria.
        return GetSelection(options, null /* No filtering */);
    }

	/// <summary>Prompts the user to select objects with no user defined options</summary>
	/// <returns>
	/// <see cref="Autodesk.AutoCAD.EditorInput.PromptSelectionResult">PromptSelectionResult</see>
	/// </returns>
    public PromptSelectionResult GetSelection()
    {
        // The cast picks the overload that takes a SelectionFilter, since a bare null would match
        // more than one overload.
        return GetSelection((SelectionFilter)null);
    }

	/// <summary>Use the ALL option to select all the entities visible in the current viewport that satisfy the filtering criteria specified.</summary>
	/// <returns>
	/// The <b>SelectionSetIterator</b> object returned by the <b>ads_ssget</b> function. 
	/// </returns>
    public PromptSelectionResult SelectAll()
    {
        // The cast picks the filter overload; a null filter selects every entity the ALL option
        // covers, without narrowing by criteria.
        return SelectAll((SelectionFilter)null);
    }

	/// <summary>Use the C option to select objects that are inside or crossing a window.</summary>
	/// <param name="pt1">
	/// The <b>Point3d</b> object that specifies first corner of the window.
	/// </param>
	/// <param name="pt2">
	/// The <b>Point3d</b> object that specifies second corner of the window.
	/// </param>
	/// <param name="filter">
	/// The <b>SelectionFilter</b> object specifying the filter applied.
	/// </param>
    public PromptSelectionResult SelectCrossingWindow(Point3d pt1, Point3d pt2, SelectionFilter filter)
    {
        // Forwards with false as the final argument; callers needing the other behaviour must call
        // the four-argument overload directly.
        return SelectCrossingWindow(pt1, pt2, filter, false);
    }

	/// <summary>Use the C option to select objects that are inside or crossing a window.</summary>
	/// <param name="pt1">
	/// The <b>Point3d</b> object that specifies first corner of the window.
	/// </param>
	/// <param name="pt2">
	/// The <b>Point3d</b> object that specifies second corner of the window.
	/// </param>
    public PromptSelectionResult SelectCrossingWindow(Point3d pt1, Point3d pt2)
    {
        // Passes false for the final argument, so this overload behaves the same as the
        // three-argument overload with a null filter.
        return SelectCrossingWindow(pt1, pt2, null /*No filter specified */, false);
    }

	/// <summary>Use the CP option to select objects that are entirely inside or crossing the polygon described by several specified points.</summary>
	/// <remarks>
	/// The polygon is closed automatically, so it needn't be completed with the same point as the first one.
	/// </remarks>
	/// <param name="polygon">
	/// The <b>Point3dCollection</b> object that specifies points defining the polygon.
	/// </param>
	/// <returns>
	/// The <b>SelectionSetIterator</b> object returned by the <b>ads_ssget</b> function. 
	/// </returns>
    public PromptSelectionResult SelectCrossingPolygon(Point3dCollection polygon)
    {
        return SelectCrossingPolygon(polygon, null /*No filter specified */);
    }

	/// <summary>Use the F option to select objects using a temporary fence. A fence is a multilined selection path (not a selection window). Only the entities that the selection path passes through are selected.</summary>
	/// <remarks>
	/// The fence isn't closed.
	/// </remarks>
	/// <param name="fence">
	/// The <b>Point3dCollection</b> object that specifies points defining the fence.
	/// </param>
	/// <returns>
	/// The <b>SelectionSetIterator</b> object returned by the <b>ads_ssget</b> function. 
	/// </returns>
    public PromptSelectionResult SelectFence(Point3dCollection fence)
    {
        return SelectFence(fence, null /*No filter specified */);
    }

	/// <summary>Use the W option to select all objects located entirely within a window.</summary>
	/// <remarks>
	/// Note that objects that cross the window's edges are not selected.
	/// </remarks>
	/// <param name="pt1">
	/// The <b>Point3d</b> object that specifies first corner of the window.
	/// </param>
	/// <param name="pt2">
	/// The <b>Point3d</b> object that specifies second corner of the window.
	/// </param>
	/// <returns>
	/// The <b>SelectionSetIterator</b> object returned by the <b>ads_ssget</b> function. 
	/// </returns>
    public PromptSelectionResult SelectWindow(Point3d pt1, Point3d pt2)
    {
        return SelectWindow(pt1, pt2, null /*No filter specified */);
    }

	/// <summary>Use the WP option to select objects that lie entirely inside the window specified by several points.</summary>
	/// <returns>
	/// The <b>SelectionSetIterator</b> object returned by the <b>ads_ssget</b> function. 
	/// </returns>
    public PromptSelectionResult SelectWindowPolygon(Point3dCollection polygon)
    {
        return SelectWindowPolygon(polygon, null /*No filter specified */);
    }

    /// <summary>Set the to use a specified version of AutoCAD.</summary>
	/// <param name="nVersion">
	/// The version number represented as an integer value.
	/// The value must be one of the values of <b>AcadRelease</b>, <b>AcadRelease12</b>,
	/// <b>AcadRelease13</b>, or <b>AcRelease14</b>
	/// </param>
    /// <returns>
	/// Returns the previous command version for the editor.
    /// </returns>
    public int InitCommandVersion(int nVersion)
    {
        // The version is narrowed to a byte before it reaches the native call, so only the low 8
        // bits are kept. For example, 257 arrives as 1.
        return Module1.acedInitCommandVersion((byte)nVersion);
    }

    /// <summary>Indicate which version of the interface functions is currently being used.</summary>
    /// <returns>
	/// The current command version.
    /// </returns>
    public int GetCommandVersion()
    {
        return Module1.acedGetCommandVersion();
    }

    #endregion

    #region Get Values

    /// <summary>Returns the value the user enters for an integer.</summary>
	/// <param name="options">
	/// The <b>PromptIntegerOptions</b> object defining the default behavior.
	/// </param>
	/// <returns>
	/// The <b>PromptIntegerResult</b> object representing the result of a prompt for an integer from the user.
	/// </returns>
    public PromptIntegerResult GetInteger(PromptIntegerOptions options)
    {
        // DoPrompt returns a general PromptResult, which is cast to the concrete result type for
        // this prompt kind.
        return (PromptIntegerResult)DoPrompt(options);
    }

    /// <summary>Returns the value the user enters for an integer.</summary>
	/// <param name="message">
	/// The <b>String</b> object representing the message to the user.
	/// </param>
	/// <returns>
	/// The <b>PromptIntegerResult</b> object representing the result of a prompt for an integer from the user.
	/// </returns>
    public PromptIntegerResult GetInteger(string message)
    {
        return GetInteger(new PromptIntegerOptions(message));
    }

    /// <summary>Returns the value the user enters for a real number.</summary>
	/// <param name="options">
	/// The <b>PromptDoubleOptions</b> object defining the default behavior.
	/// </param>
	/// <returns>
	/// The <b>PromptDoubleResult</b> object representing the result of a prompt for a real number from the user.
	/// </returns>
	public PromptDoubleResult GetDouble (PromptDoubleOptions options )
	{
		return (PromptDoubleResult) DoPrompt(options);
	}


    /// <summary>Returns the value the user enters for a real number.</summary>
	/// <param name="message">
	/// The <b>String</b> object representing the message to the user.
	/// </param>
	/// <returns>
	/// The <b>PromptDoubleResult</b> object representing the result of a prompt for a real number from the user.
	/// </returns>
	public PromptDoubleResult GetDouble (string message)
	{
		return GetDouble(new PromptDoubleOptions(message));
	}

    /// <summary>Returns the value the user enters for a point (3D) distance.</summary>
	/// <param name="options">
	/// The <b>PromptDistanceOptions</b> object defining the default behavior.
	/// </param>
	/// <returns>
	/// The <b>PromptDoubleResult</b> object representing the result of a prompt for a point (3D) distance from the user.
	/// </returns>
    public PromptDoubleResult GetDistance(PromptDistanceOptions options)
    {
        return (PromptDoubleResult)DoPrompt(options);
    }

    /// <summary>Returns the value the user enters for a point (3D) distance.</summary>
	/// <param name="message">
	/// The <b>String</b> object representing the message to the user.
	/// </param>
	/// <returns>
	/// The <b>PromptDoubleResult</b> object representing the result of a prompt for a 
	/// point (3D) distance from the user.
	/// </returns>
    public PromptDoubleResult GetDistance(string message)
    {
        return GetDistance(new PromptDistanceOptions(message));
    }

    /// <summary>Returns the angle the user enters.</summary>
	/// <param name="options">
	/// The <b>PromptAngleOptions</b> object defining the default behavior.
	/// </param>
	/// <returns>
	/// The <b>PromptDoubleResult</b> object representing the result of a prompt for an angle from the user.
	/// </returns>
    public PromptDoubleResult GetAngle(PromptAngleOptions options)
    {
        return (PromptDoubleResult)DoPrompt(options);
    }

    /// <summary>Returns the angle the user enters.</summary>
	/// <param name="message">
	/// The <b>String</b> object representing the message to the user.
	/// </param>
	/// <returns>
	/// The <b>PromptDoubleResult</b> object representing the result of a prompt for an angle from the user.
	/// </returns>
    public PromptDoubleResult GetAngle(string message)
    {
        return GetAngle(new PromptAngleOptions(message));
    }

    /// <summary>Returns the point the user enters.</summary>
	/// <param name="options">
	/// The <b>PromptPointOptions</b> object defining the default behavior.
	/// </param>
	/// <returns>
	/// The <b>PromptPointResult</b> object representing the result of a prompt for a point from the user.
	/// </returns>
    public PromptPointResult GetPoint(PromptPointOptions options)
    {
        return (PromptPointResult)DoPrompt(options);
    }

    /// <summary>Returns the point the user enters.</summary>
	/// <param name="message">
	/// The <b>String</b> object representing the message to the user.
	/// </param>
	/// <returns>
	/// The <b>PromptPointResult</b> object representing the result of a prompt for a point from the user.
	/// </returns>
    public PromptPointResult GetPoint(string message)
    {
        return GetPoint(new PromptPointOptions(message));
    }

    /// <summary>Returns the point the user enters.</summary>
	/// <param name="options">
	/// The <b>PromptCornerOptions</b> object defining the default behavior.
	/// </param>
	/// <returns>
	/// The <b>PromptPointResult</b> object representing the result of a prompt for a corner from the user.
	/// </returns>
    public PromptPointResult GetCorner(PromptCornerOptions options)
    {
        return (PromptPointResult)DoPrompt(options);
    }

    /// <summary>Lets the user select the second corner of a rectangle for display.</summary>
	/// <param name="message">
	/// The <b>String</b> object representing the message to the user.
	/// </param>
	/// <param name="basePoint">
	/// Specifies the first corner of the rectangle as a (3D point).
	/// </param>
	/// <returns>
	/// The <b>PromptPointResult</b> object representing the result of a prompt for a comer from the user.
	/// </returns>
    public PromptPointResult GetCorner(string message, Point3d basePoint)
    {
        return GetCorner(new PromptCornerOptions(message, basePoint));
    }
    #endregion

    #region Prompt

    /// <summary>Gets the a keyword value from the user.</summary>
	/// <param name="options">
	/// The <b>PromptKeywordOptions</b> object defining the default behavior.
	/// </param>
	/// <returns>
	/// The <b>PromptResult</b> object representing the result of a prompt for a keyword value from the user.
	/// </returns>
    public PromptResult GetKeywords(PromptKeywordOptions options)
    {
        // Keyword and string prompts return the general PromptResult without a cast.
        return DoPrompt(options);
    }

    /// <summary>Create a collection of keywords to be used for command line input.</summary>
	/// <param name="message">
	/// The <b>String</b> object representing the message to the user.
	/// </param>
	/// <param name="globalKeywords">
	/// A collection of keywords strings.
	/// </param>
	/// <returns>
	/// Returns the value the user entered.
	/// </returns>
    public PromptResult GetKeywords(string message, params string[] globalKeywords)
    {
        PromptKeywordOptions kos = new PromptKeywordOptions(message);

        // A null globalKeywords array throws at Length. An empty array produces a keyword prompt
        // with no keywords.
        for (int i = 0; i < globalKeywords.Length; i++)
        {
            string keyword = globalKeywords[i];
            // Each string serves as its own global name, local name and display text, so one entry
            // is enough for all three.
            kos.Keywords.Add(keyword, keyword, keyword, true, true);
        }

        return GetKeywords(kos);
    }
    /// <summary>Returns the string the user enters.</summary>
	/// <param name="options">
	/// The <b>PromptStringOptions</b> object defining the default behavior.
	/// </param>
	/// <returns>
	/// The <b>PromptResult</b> object representing the result of a prompt for a string from the user.
	/// </returns>
    public PromptResult GetString(PromptStringOptions options)
    {
        return DoPrompt(options);
    }
	/// <summary>Returns the string the user enters.</summary>
	/// <param name="message">
	/// The <b>String</b> object representing the message to the user.
	/// </param>
	/// <returns>
	/// The <b>PromptResult</b> object representing the result of a prompt for a string from the user.
	/// </returns>
    public PromptResult GetString(string message)
    {
        return GetString(new PromptStringOptions(message));
    }

    /// <summary>Returns the object the user selects.</summary>
	/// <param name="options">
	/// The <b>PromptEntityOptions</b> object defining the default behavior.
	/// </param>
	/// <returns>
	/// The <b>PromptEntityResult</b> object representing the result of a prompt for an entity from the user.
	/// </returns>
    public PromptEntityResult GetEntity(PromptEntityOptions options)
    {
        return (PromptEntityResult)DoPrompt(options);
    }
	/// <summary>Returns the object the user selects.</summary>
	/// <param name="message">
	/// The <b>String</b> object representing the message to the user.
	/// </param>
	/// <returns>
	/// The <b>PromptEntityResult</b> object representing the result of a prompt for an entity from the user.
	/// </returns>
    public PromptEntityResult GetEntity(string message)
    {
        return GetEntity(new PromptEntityOptions(message));
    }

    /// <summary>Returns the nested object that the user selects.</summary>
	/// <param name="options">
	/// The <b>PromptNestedEntityOptions</b> object defining the default behavior.
	/// </param>
	/// <returns>
	/// The <b>PromptNestedEntityResult</b> object representing the result of a prompt for an nested entity from the user.
	/// </returns>
    public PromptNestedEntityResult GetNestedEntity(PromptNestedEntityOptions options)
    {
        return (PromptNestedEntityResult)DoPrompt(options);
    }

    /// <summary>Returns the nested object the user selects.</summary>
	/// <param name="message">
	/// The <b>String</b> object representing the message to the user.
	/// </param>
	/// <returns>
	/// The <b>PromptNestedEntityResult</b> object representing the result of a prompt for a nested entity from the user.
	/// </returns>
    public PromptNestedEntityResult GetNestedEntity(string message)
    {
        return GetNestedEntity(new PromptNestedEntityOptions(message));
    }

    /// <summary>Lets the user enter a file name for a AutoCAD command to open.</summary>
	/// <param name="options">
	/// The <b>PromptOpenFileOptions</b> object defining the default behavior.
	/// </param>
	/// <returns>
	/// The <b>PromptFileNameResult</b> object representing the result of a prompt
	/// for the name of an existing file the user wants to open.
	/// </returns>
    public PromptFileNameResult GetFileNameForOpen(PromptOpenFileOptions options)
    {
        // File prompts hand off to the options object's own DoIt rather than to DoPrompt. A null
        // options argument throws here.
        return options.DoIt();
    }

    /// <summary>Lets the user enter a file name for a AutoCAD command to open</summary>
	/// <param name="message">
	/// The <b>String</b> object representing the message to the user.
	/// </param>
	/// <returns>
	/// The <b>PromptFileNameResult</b> object representing the result of a prompt
	/// for the name of an existing file the user wants to open.
	/// </returns>
    public PromptFileNameResult GetFileNameForOpen(string message)
    {
        return GetFileNameForOpen(new PromptOpenFileOptions(message));
    }

    /// <summary>Lets the user enter a file name for a AutoCAD command to save</summary>
	/// <param name="options">
	/// The <b>PromptSaveFileOptions</b> object defining the default behavior.
	/// </param>
	/// <returns>
	/// The <b>PromptFileNameResult</b> object representing the result of a prompt
	/// for the name of an existing file the user wants to save.
	/// </returns>
    public PromptFileNameResult GetFileNameForSave(PromptSaveFileOptions options)
    {
        // Same as the open-file case: the options object runs the prompt itself, and a null
        // argument throws.
        return options.DoIt();
    }
    /// <summary>Lets the user enter a file name for a AutoCAD command to save.</summary>
	/// <param name="message">
	/// The <b>String</b> object representing the message to the user.
	/// </param>
	/// <returns>
	/// The <b>PromptFileNameResult</b> object representing the result of a prompt
	/// for the name of an existing file the user wants to save.
	/// </returns>
    public PromptFileNameResult GetFileNameForSave(string message)
    {
        return GetFileNameForSave(new PromptSaveFileOptions(message));
    }

    /// <summary>Sets up a user-defined context for interaction with the user.</summary>
	/// <remarks>
	/// The interaction will consist of a call to the window
	/// and processing of events by the 
	/// <b>PromptStatusChange Editor</b> object and in the editor.
	/// The final result from AutoCAD depends on the value returne
	/// by the <b>PromptStatusChange Editor</b> object implementation.
	/// If the result is not <b>Yes</b>, that value is returns.
	/// Otherwise AutoCAD goes to the steady state, entity selection,
	/// or whatever is appropriate.
	/// </remarks>
    public PromptPointResult Drag(PromptDragOptions options)
    {
        // The result of the options object's DoIt is cast to PromptPointResult.
        return (PromptPointResult)options.DoIt();
    }

    /// <summary>Sets up a user-defined context for interaction with the user.</summary>
	/// <remarks>
	/// The interaction will consist of a call to the window
	/// and processing of events by the 
	/// <b>Editor</b> object and in the editor.
	/// The final result from AutoCAD depends on the value returne
	/// by the <b>event</b> object implementation.
	/// If the result is not <b>Yes</b>, that value is returns.
	/// Otherwise AutoCAD goes to the steady state, entity selection,
	/// or whatever is appropriate.
	/// </remarks>
    public PromptPointResult Drag(SelectionSet selection, string message, DragCallback callback)
    {
        return Drag(new PromptDragOptions(selection, message, callback));
    }
    #endregion

    #region Misc methods

    /// <summary>Starts an EditorUserInteraction, returning the IDisposable interface.</summary>

	/// <remarks>
	/// This is left for backwards compatibility purposes.
	/// </remarks>
	/// <param name="window">
	/// The <b>Window</b> object representing the open or save file dialog. 
	/// </param>
	/// <returns>
	/// A new <b>EditorUserInteraction</b> object
	/// </returns>
    public EditorUserInteraction StartUserInteraction(System.Windows.Window window)
    {
        return new EditorUserInteraction(this, window);
    }

	/// <summary>Starts an EditorUserInteraction, returning the IDisposable interface.</summary>

	/// <remarks>
	/// This is left for backwards compatibility purposes.
	/// </remarks>
    /// <returns>
	/// A new <b>EditorUserInteraction</b> object
    /// </returns>
    public EditorUserInteraction StartUserInteraction(System.Windows.Forms.Control modalForm)
    {
        return new EditorUserInteraction(this, modalForm);
    }

    /// <summary>
	/// Regenerates the drawing, recalculating the screen coordinates.
    /// </summary>
	/// <remarks>
	/// This method calls the <b>ads_regen</b> function.
	/// </remarks>
    public void Regen()
    {
        Module1.ads_regen();
    }
    #endregion

    #region Properties

    /// <summary>Indicates whether the document is quiescent for transparent commands.</summary>
	/// <remarks>
	/// The value indicates whether the document is quiescent
	/// for transparent commands, that is, whether the document is not in the middle
	/// of another command and not in a user interaction.
	/// </remarks>
	public unsafe bool IsQuiescentForTransparentCommand
	{
		get 
		{ 
			// Asks the native layer on every read, so the value reflects the document state at
			// that moment and is never cached.
			return Module1.acedIsDocumentQuiescentForTransparentCommand(m_doc.GetImpObj());
		}
	}

	/// <summary>The document that this editor belongs to.</summary>
    /// <remarks>
	/// Returns the document for the Editor, as a 
	/// <see cref="Autodesk.AutoCAD.ApplicationServices.Document">Document</see> object.
	/// </remarks>
	public Autodesk.AutoCAD.ApplicationServices.Document Document
    {
        get
        {
            // Returns the document given to the constructor; the editor stays tied to that one
            // document for its lifetime.
            return m_doc;
        }
    }
    #endregion

    #region Events

    /// <summary>
    /// Event that is fired when a point request is made to the editor.
    /// </summary>
	/// <remarks>
	/// The <b>PointMonitor</b> event is similar to the mouse move event.
	/// </remarks>
    public unsafe event PointMonitorEventHandler PointMonitor
    {
        add
        {
            // The native monitor is created once per editor, on the first subscription. Later
            // subscriptions reuse it and only attach another handler.
            if (m_pointMonitor == null)
            {
                unsafe
                {
                    // Allocates 32 bytes of raw native memory for the monitor, which is then built
                    // in place with this editor as its owner. If that allocation returns null,
                    // m_pointMonitor stays null.
                    AcMgPointMonitor* pMonitor = (AcMgPointMonitor*)Module1.@new(32ul);
                    try
                    {
                        m_pointMonitor = (pMonitor == null) ? null : Module1.fcm(pMonitor, this);
                    }
                    catch
                    {
                        Module1.delete(pMonitor);
                        throw;
                    }
                }
            }

            // Every added handler is passed to the native monitor, including the first one.
            unsafe { Module1.fcq(m_pointMonitor, value); }
        }
        remove
        {
        }
    }

    /// <summary>
    /// Event that is fired when a point request is made to the editor.
    /// </summary>
	/// <remarks>
	/// The <b>PointFilter</b> event is similar to the mouse move event,
	/// with the difference that it is possible to modify the position
	/// of the point by specifying a new point in the second argument
	/// of the handler function.
	/// </remarks>
    public unsafe event PointFilterEventHandler PointFilter
    {
        add
        {
            // Same lazy, create-once pattern as PointMonitor. The native filter is built on the
            // first subscription and shared after that.
            if (m_pointFilter == null)
            {
                unsafe
                {
                    // Allocates 32 bytes of raw native memory, built in place with this editor as
                    // owner. The catch below frees it if construction throws.
                    AcMgPointFilter* pFilter = (AcMgPointFilter*)Module1.@new(32ul);
                    try
                    {
                        m_pointFilter = (pFilter == null) ? null : Module1.fby(pFilter, this);
                    }
                    catch
                    {
                        Module1.delete(pFilter);
                        throw;
                    }
                }
            }

            // Every added handler is passed to the native filter.
            unsafe { Module1.fcc(m_pointFilter, value); }
        }
        remove
        {
        }
    }

    public event PromptPointOptionsEventHandler PromptingForPoint {
		add {
			// Subscription pattern shared by every event below: the native flag is registered only
			// while the handler list goes from empty to non-empty. Adding further handlers does
			// not register it again.
			if (m_pPromptingForPointEvent==null)
				addInputContextEvent(ProxyFlags.PromptingForPoint);
			m_pPromptingForPointEvent +=value;
		}
		remove {
			// The handler is removed before the null check, so the flag is unregistered only after
			// the last handler leaves. Removing a handler that was never added leaves the list and
			// the flag unchanged.
			m_pPromptingForPointEvent -=value;
			if (m_pPromptingForPointEvent==null)
				removeInputContextEvent(ProxyFlags.PromptingForPoint);
		}
	}

    public event PromptPointResultEventHandler PromptedForPoint {
		add {
			if (m_pPromptedForPointEvent==null)
				addInputContextEvent(ProxyFlags.PromptedForPoint);
			m_pPromptedForPointEvent +=value;
		}
		remove {
			m_pPromptedForPointEvent -=value;
			if (m_pPromptedForPointEvent==null)
				removeInputContextEvent(ProxyFlags.PromptedForPoint);
		}
	}

    public event PromptAngleOptionsEventHandler PromptingForAngle {
		add {
			if (m_pPromptingForAngleEvent==null)
				addInputContextEvent(ProxyFlags.PromptingForAngle);
			m_pPromptingForAngleEvent +=value;
		}
		remove {
			m_pPromptingForAngleEvent -=value;
			if (m_pPromptingForAngleEvent==null)
				removeInputContextEvent(ProxyFlags.PromptingForAngle);
		}
	}

    public event PromptDoubleResultEventHandler PromptedForAngle {
		add {
			if (m_pPromptedForAngleEvent==null)
				addInputContextEvent(ProxyFlags.PromptedForAngle);
			m_pPromptedForAngleEvent +=value;
		}
		remove {
			m_pPromptedForAngleEvent -=value;
			if (m_pPromptedForAngleEvent==null)
				removeInputContextEvent(ProxyFlags.PromptedForAngle);
		}
	}

    public event PromptDistanceOptionsEventHandler PromptingForDistance {
		add {
			if (m_pPromptingForDistanceEvent==null)
				addInputContextEvent(ProxyFlags.PromptingForDistance);
			m_pPromptingForDistanceEvent +=value;
		}
		remove {
			m_pPromptingForDistanceEvent -=value;
			if (m_pPromptingForDistanceEvent==null)
				removeInputContextEvent(ProxyFlags.PromptingForDistance);
		}
	}

    public event PromptDoubleResultEventHandler PromptedForDistance {
		add {
			if (m_pPromptedForDistanceEvent==null)
				addInputContextEvent(ProxyFlags.PromptedForDistance);
			m_pPromptedForDistanceEvent +=value;
		}
		remove {
			m_pPromptedForDistanceEvent -=value;
			if (m_pPromptedForDistanceEvent==null)
				removeInputContextEvent(ProxyFlags.PromptedForDistance);
		}
	}

    public event PromptPointOptionsEventHandler PromptingForCorner {
		add {
			if (m_pPromptingForCornerEvent==null)
				addInputContextEvent(ProxyFlags.PromptingForCorner);
			m_pPromptingForCornerEvent +=value;
		}
		remove {
			m_pPromptingForCornerEvent -=value;
			if (m_pPromptingForCornerEvent==null)
				removeInputContextEvent(ProxyFlags.PromptingForCorner);
		}
	}

    public event PromptPointResultEventHandler PromptedForCorner {
		add {
			if (m_pPromptedForCornerEvent==null)
				addInputContextEvent(ProxyFlags.PromptedForCorner);
			m_pPromptedForCornerEvent +=value;
		}
		remove {
			m_pPromptedForCornerEvent -=value;
			if (m_pPromptedForCornerEvent==null)
				removeInputContextEvent(ProxyFlags.PromptedForCorner);
		}
	}

    public event PromptStringOptionsEventHandler PromptingForString {
		add {
			if (m_pPromptingForStringEvent==null)
				addInputContextEvent(ProxyFlags.PromptingForString);
			m_pPromptingForStringEvent +=value;
		}
		remove {
			m_pPromptingForStringEvent -=value;
			if (m_pPromptingForStringEvent==null)
				removeInputContextEvent(ProxyFlags.PromptingForString);
		}
	}

    public event PromptStringResultEventHandler PromptedForString {
		add {
			if (m_pPromptedForStringEvent==null)
				addInputContextEvent(ProxyFlags.PromptedForString);
			m_pPromptedForStringEvent +=value;
		}
		remove {
			m_pPromptedForStringEvent -=value;
			if (m_pPromptedForStringEvent==null)
				removeInputContextEvent(ProxyFlags.PromptedForString);
		}
	}

    public event PromptKeywordOptionsEventHandler PromptingForKeyword {
		add {
			if (m_pPromptingForKeywordEvent==null)
				addInputContextEvent(ProxyFlags.PromptingForKeyword);
			m_pPromptingForKeywordEvent +=value;
		}
		remove {
			m_pPromptingForKeywordEvent -=value;
			if (m_pPromptingForKeywordEvent==null)
				removeInputContextEvent(ProxyFlags.PromptingForKeyword);
		}
	}

    public event PromptStringResultEventHandler PromptedForKeyword {
		add {
			if (m_pPromptedForKeywordEvent==null)
				addInputContextEvent(ProxyFlags.PromptedForKeyword);
			m_pPromptedForKeywordEvent +=value;
		}
		remove {
			m_pPromptedForKeywordEvent -=value;
			if (m_pPromptedForKeywordEvent==null)
				removeInputContextEvent(ProxyFlags.PromptedForKeyword);
		}
	}

    public event PromptIntegerOptionsEventHandler PromptingForInteger {
		add {
			if (m_pPromptingForIntegerEvent==null)
				addInputContextEvent(ProxyFlags.PromptingForInteger);
			m_pPromptingForIntegerEvent +=value;
		}
		remove {
			m_pPromptingForIntegerEvent -=value;
			if (m_pPromptingForIntegerEvent==null)
				removeInputContextEvent(ProxyFlags.PromptingForInteger);
		}
	}

    public event PromptIntegerResultEventHandler PromptedForInteger {
		add {
			if (m_pPromptedForIntegerEvent==null)
				addInputContextEvent(ProxyFlags.PromptedForInteger);
			m_pPromptedForIntegerEvent +=value;
		}
		remove {
			m_pPromptedForIntegerEvent -=value;
			if (m_pPromptedForIntegerEvent==null)
				removeInputContextEvent(ProxyFlags.PromptedForInteger);
		}
	}

    public event PromptDoubleOptionsEventHandler PromptingForDouble {
		add {
			if (m_pPromptingForDoubleEvent==null)
				addInputContextEvent(ProxyFlags.PromptingForDouble);
			m_pPromptingForDoubleEvent +=value;
		}
		remove {
			m_pPromptingForDoubleEvent -=value;
			if (m_pPromptingForDoubleEvent==null)
				removeInputContextEvent(ProxyFlags.PromptingForDouble);
		}
	}

    public event PromptDoubleResultEventHandler PromptedForDouble {
		add {
			if (m_pPromptedForDoubleEvent==null)
				addInputContextEvent(ProxyFlags.PromptedForDouble);
			m_pPromptedForDoubleEvent +=value;
		}
		remove {
			m_pPromptedForDoubleEvent -=value;
			if (m_pPromptedForDoubleEvent==null)
				removeInputContextEvent(ProxyFlags.PromptedForDouble);
		}
	}

    public event PromptEntityOptionsEventHandler PromptingForEntity {
		add {
			if (m_pPromptingForEntityEvent==null)
				addInputContextEvent(ProxyFlags.PromptingForEntity);
			m_pPromptingForEntityEvent +=value;
		}
		remove {
			m_pPromptingForEntityEvent -= value;
			if (m_pPromptingForEntityEvent==null)
				removeInputContextEvent(ProxyFlags.PromptingForEntity);
		}
	}

    public event PromptEntityResultEventHandler PromptedForEntity {
		add {
			if (m_pPromptedForEntityEvent==null)
				addInputContextEvent(ProxyFlags.PromptedForEntity);
			m_pPromptedForEntityEvent +=value;
		}
		remove {
			m_pPromptedForEntityEvent -=value;
			if (m_pPromptedForEntityEvent==null)
				removeInputContextEvent(ProxyFlags.PromptedForEntity);
		}
	}

    public event PromptNestedEntityOptionsEventHandler PromptingForNestedEntity {
		add {
			if (m_pPromptingForNestedEntityEvent==null)
				addInputContextEvent(ProxyFlags.PromptingForNestedEntity);
			m_pPromptingForNestedEntityEvent +=value;
		}
		remove {
			m_pPromptingForNestedEntityEvent -=value;
			if (m_pPromptingForNestedEntityEvent==null)
				removeInputContextEvent(ProxyFlags.PromptingForNestedEntity);
		}
	}

    public event PromptNestedEntityResultEventHandler PromptedForNestedEntity {
		add {
			if (m_pPromptedForNestedEntityEvent==null)
				addInputContextEvent(ProxyFlags.PromptedForNestedEntity);
			m_pPromptedForNestedEntityEvent +=value;
		}
		remove {
			m_pPromptedForNestedEntityEvent -=value;
			if (m_pPromptedForNestedEntityEvent==null)
				removeInputContextEvent(ProxyFlags.PromptedForNestedEntity);
		}
	}


    /// <remarks>
	/// This event occurs when the drawing editor is ready to accept any valid command.
	/// It provides a mechanism to monitor the drawing editor if you are operating outside
	/// the drawing editor, for example, from an MDI thread.
	/// </remarks>
	public event EventHandler EnteringQuiescentState {
		add {
			if (m_pEnteringQuiescentStateEvent==null)
				addInputContextEvent(ProxyFlags.EnteringQuiescentState);
			m_pEnteringQuiescentStateEvent +=value;
		}
		remove {
			m_pEnteringQuiescentStateEvent -=value;
			if (m_pEnteringQuiescentStateEvent==null)
				removeInputContextEvent(ProxyFlags.EnteringQuiescentState);
		}
	}

    /// <remarks>
    /// This event occurs when the drawing editor leaves the steady state so that a command 
	/// can be initiated.
	/// </remarks>
    public event EventHandler LeavingQuiescentState {
		add {
			if (m_pLeavingQuiescentStateEvent==null)
				addInputContextEvent(ProxyFlags.LeavingQuiescentState);
			m_pLeavingQuiescentStateEvent +=value;
		}
		remove {
			m_pLeavingQuiescentStateEvent -=value;
			if (m_pLeavingQuiescentStateEvent==null)
				removeInputContextEvent(ProxyFlags.LeavingQuiescentState);
		}
	}

    public event PromptSelectionOptionsEventHandler PromptingForSelection {
		add {
			if (m_pPromptingForSelectionEvent==null)
				addInputContextEvent(ProxyFlags.PromptingForSelection);
			m_pPromptingForSelectionEvent +=value;
		}
		remove {
			m_pPromptingForSelectionEvent -=value;
			if (m_pPromptingForSelectionEvent==null)
				removeInputContextEvent(ProxyFlags.PromptingForSelection);
		}
	}

    public event SelectionAddedEventHandler SelectionAdded {
		add {
			if (m_pSelectionAddedEvent==null)
				addInputContextEvent(ProxyFlags.SelectionAdded);
			m_pSelectionAddedEvent +=value;
		}
		remove {
			m_pSelectionAddedEvent -=value;
			if (m_pSelectionAddedEvent==null)
				removeInputContextEvent(ProxyFlags.SelectionAdded);
		}
	}

    public event RolloverEventHandler Rollover {
		add {
			if (m_pRolloverEvent==null)
				addInputContextEvent(ProxyFlags.Rollover);
			m_pRolloverEvent +=value;
		}
		remove {
			m_pRolloverEvent -=value;
			if (m_pRolloverEvent==null)
				removeInputContextEvent(ProxyFlags.Rollover);
		}
	}

    public event SelectionRemovedEventHandler SelectionRemoved {
		add {
			if (m_pSelectionRemovedEvent==null)
				addInputContextEvent(ProxyFlags.SelectionRemoved);
			m_pSelectionRemovedEvent +=value;
		}
		remove {
			m_pSelectionRemovedEvent -=value;
			if (m_pSelectionRemovedEvent==null)
				removeInputContextEvent(ProxyFlags.SelectionRemoved);
		}
	}

    public event PromptForSelectionEndingEventHandler PromptForSelectionEnding {
		add {
			if (m_pPromptForSelectionEndingEvent==null)
				addInputContextEvent(ProxyFlags.PromptForSelectionEnding);
			m_pPromptForSelectionEndingEvent +=value;
		}
		remove {
			m_pPromptForSelectionEndingEvent -=value;
			if (m_pPromptForSelectionEndingEvent==null)
				removeInputContextEvent(ProxyFlags.PromptForSelectionEnding);
		}
	}

    public event PromptSelectionResultEventHandler PromptedForSelection {
		add {
			if (m_pPromptedForSelectionEvent==null)
				addInputContextEvent(ProxyFlags.PromptedForSelection);
			m_pPromptedForSelectionEvent +=value;
		}
		remove {
			m_pPromptedForSelectionEvent -=value;
			if (m_pPromptedForSelectionEvent==null)
				removeInputContextEvent(ProxyFlags.PromptedForSelection);
		}
	}

    public event PromptForEntityEndingEventHandler PromptForEntityEnding {
		add {
			if (m_pPromptForEntityEndingEvent==null)
				addInputContextEvent(ProxyFlags.PromptForEntityEnding);
			m_pPromptForEntityEndingEvent +=value;
		}
		remove {
			m_pPromptForEntityEndingEvent -=value;
			if (m_pPromptForEntityEndingEvent==null)
				removeInputContextEvent(ProxyFlags.PromptForEntityEnding);
		}
	}

    public event DraggingEventHandler Dragging {
		add {
			if (m_pDraggingEvent==null)
				addInputContextEvent(ProxyFlags.Dragging);
			m_pDraggingEvent +=value;
		}
		remove {
			m_pDraggingEvent -=value;
			if (m_pDraggingEvent==null)
				removeInputContextEvent(ProxyFlags.Dragging);
		}
	}

    public event DraggingEndedEventHandler DraggingEnded {
		add {
			if (m_pDraggingEndedEvent==null)
				addInputContextEvent(ProxyFlags.DraggingEnded);
			m_pDraggingEndedEvent +=value;
		}
		remove {
			m_pDraggingEndedEvent -=value;
			if (m_pDraggingEndedEvent==null)
				removeInputContextEvent(ProxyFlags.DraggingEnded);
		}
    }
    #endregion

    #region Firing Events

    internal void FirePromptedForEntity ( PromptEntityResultEventArgs e ) 
	{
		// The null check covers the case where nothing is subscribed, since the field stays null
		// until the first handler is added.
		if (m_pPromptedForEntityEvent!=null) {
			m_pPromptedForEntityEvent(this,e);
		}
	}

	internal void FirePromptedForNestedEntity ( PromptNestedEntityResultEventArgs e ) 
	{
		if (m_pPromptedForNestedEntityEvent!=null) {
			m_pPromptedForNestedEntityEvent(this,e);
		}
	}

	internal void FirePromptedForString ( PromptStringResultEventArgs e ) 
	{
		if (m_pPromptedForStringEvent!=null) {
			m_pPromptedForStringEvent(this,e);
		}
	}

	internal void FirePromptedForDouble ( PromptDoubleResultEventArgs e ) 
	{
		if (m_pPromptedForDoubleEvent!=null) {
			m_pPromptedForDoubleEvent(this,e);
		}
	}

	internal void FireLeavingQuiescentState ( EventArgs e ) 
	{
		if (m_pLeavingQuiescentStateEvent!=null) {
			m_pLeavingQuiescentStateEvent(this,e);
		}
	}

	internal void FirePromptingForKeyword ( PromptKeywordOptionsEventArgs e ) 
	{
		if (m_pPromptingForKeywordEvent!=null) {
			m_pPromptingForKeywordEvent(this,e);
		}
	}

	internal void FirePromptingForPoint ( PromptPointOptionsEventArgs e ) 
	{
		if (m_pPromptingForPointEvent!=null) {
			m_pPromptingForPointEvent(this,e);
		}
	}

	internal void FirePromptedForCorner ( PromptPointResultEventArgs e ) 
	{
		if (m_pPromptedForCornerEvent!=null) {
			m_pPromptedForCornerEvent(this,e);
		}
	}

	internal void FirePromptingForInteger ( PromptIntegerOptionsEventArgs e ) 
	{
		if (m_pPromptingForIntegerEvent!=null) {
			m_pPromptingForIntegerEvent(this,e);
		}
	}

	internal void FirePromptedForAngle ( PromptDoubleResultEventArgs e ) 
	{
		if (m_pPromptedForAngleEvent!=null) {
			m_pPromptedForAngleEvent(this,e);
		}
	}

	internal void FirePromptedForPoint ( PromptPointResultEventArgs e ) 
	{
		if (m_pPromptedForPointEvent!=null) {
			m_pPromptedForPointEvent(this,e);
		}
	}

	internal void FirePromptedForInteger ( PromptIntegerResultEventArgs e ) 
	{
		if (m_pPromptedForIntegerEvent!=null) {
			m_pPromptedForIntegerEvent(this,e);
		}
	}

	internal void FirePromptingForAngle ( PromptAngleOptionsEventArgs e ) 
	{
		if (m_pPromptingForAngleEvent!=null) {
			m_pPromptingForAngleEvent(this,e);
		}
	}

	internal void FirePromptingForNestedEntity ( PromptNestedEntityOptionsEventArgs e ) 
	{
		if (m_pPromptingForNestedEntityEvent!=null) {
			m_pPromptingForNestedEntityEvent(this,e);
		}
	}

	internal void FireEnteringQuiescentState ( EventArgs e ) 
	{
		if (m_pEnteringQuiescentStateEvent!=null) {
			m_pEnteringQuiescentStateEvent(this,e);
		}
	}

	internal void FirePromptingForCorner ( PromptPointOptionsEventArgs e ) 
	{
		if (m_pPromptingForCornerEvent!=null) {
			m_pPromptingForCornerEvent(this,e);
		}
	}

	internal void FirePromptingForDistance ( PromptDistanceOptionsEventArgs e ) 
	{
		if (m_pPromptingForDistanceEvent!=null) {
			m_pPromptingForDistanceEvent(this,e);
		}
	}

	internal void FirePromptedForDistance ( PromptDoubleResultEventArgs e ) 
	{
		if (m_pPromptedForDistanceEvent!=null) {
			m_pPromptedForDistanceEvent(this,e);
		}
	}

	internal void FirePromptingForString ( PromptStringOptionsEventArgs e ) 
	{
		if (m_pPromptingForStringEvent!=null) {
			m_pPromptingForStringEvent(this,e);
		}
	}

	internal void FirePromptingForEntity ( PromptEntityOptionsEventArgs e ) 
	{
		if (m_pPromptingForEntityEvent!=null) {
			m_pPromptingForEntityEvent(this,e);
		}
	}

	internal void FirePromptedForKeyword ( PromptStringResultEventArgs e ) 
	{
		if (m_pPromptedForKeywordEvent!=null) {
			m_pPromptedForKeywordEvent(this,e);
		}
	}

	internal void FirePromptingForDouble ( PromptDoubleOptionsEventArgs e ) 
	{
		if (m_pPromptingForDoubleEvent!=null) {
			m_pPromptingForDoubleEvent(this,e);
		}
	}

	internal void FirePromptingForSelection ( PromptSelectionOptionsEventArgs e ) 
	{
		if (m_pPromptingForSelectionEvent!=null) {
			m_pPromptingForSelectionEvent(this,e);
		}
	}
	internal void FirePromptedForSelection ( PromptSelectionResultEventArgs e ) 
	{
		if (m_pPromptedForSelectionEvent!=null) {
			m_pPromptedForSelectionEvent(this,e);
		}
	}
	internal void FirePromptForSelectionEnding ( PromptForSelectionEndingEventArgs e ) 
	{
		if (m_pPromptForSelectionEndingEvent!=null) {
			m_pPromptForSelectionEndingEvent(this,e);
		}
	}
	internal void FirePromptForEntityEnding ( PromptForEntityEndingEventArgs e ) 
	{
		if (m_pPromptForEntityEndingEvent!=null) {
			m_pPromptForEntityEndingEvent(this,e);
		}
	}
	internal void FireSelectionAdded ( SelectionAddedEventArgs e ) 
	{
		if (m_pSelectionAddedEvent!=null) {
			m_pSelectionAddedEvent(this,e);
		}
	}
	internal void FireSelectionRemoved ( SelectionRemovedEventArgs e ) 
	{
		if (m_pSelectionRemovedEvent!=null) {
			m_pSelectionRemovedEvent(this,e);
		}
	}
	internal void FireRollover ( RolloverEventArgs e ) 
	{
		if (m_pRolloverEvent!=null) {
			m_pRolloverEvent(this,e);
		}
	}
	internal void FireDragging ( DraggingEventArgs e ) 
	{
		if (m_pDraggingEvent!=null) {
			m_pDraggingEvent(this,e);
		}
	}
	internal void FireDraggingEnded ( DraggingEndedEventArgs e ) 
	{
		if (m_pDraggingEndedEvent!=null) {
			m_pDraggingEndedEvent(this,e);
		}
	}
    #endregion

    #region Input Context Event Stuff

    /// <summary>
    /// Called by the remove accessors after the last handler for an event is gone. The reactor is
    /// detached and freed only when the check on this flag returns true. The field is then set back
    /// to null, so the next subscription to any input context event starts again from an empty
    /// reactor.
    /// </summary>
    private unsafe void removeInputContextEvent(long flag)
    {
		AcMgInputContextReactor * pObj=m_contextReactor;
        if (pObj != null)
	    {
		    // Clears this event's flag on the shared native reactor. The reactor is torn down only
		    // when this call returns true. A false result keeps it alive for the other events that
		    // still use it.
		    if (Module1.eym(pObj, flag))
		    {
				AcMgInputContextReactor * oldCtxReact = null;
				oldCtxReact=this.m_contextReactor;
				if (oldCtxReact != null)
				{
					// Detaches the reactor before deleting it, so the freed memory is not left
					// attached.
					Module1.exg(oldCtxReact);
					Module1.delete(oldCtxReact);
				}
				// Resetting the field here keeps a deleted pointer from being reused by a later
				// add or remove.
				this.m_contextReactor = null;
			}
	    }
	}

    /// <summary>
    /// This string literal holds a single backslash character.
    /// </summary>
    internal const string PauseToken = "\\";

    #endregion
}

}
