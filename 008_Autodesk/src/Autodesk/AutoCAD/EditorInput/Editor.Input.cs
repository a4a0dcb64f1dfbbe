/*
 * Answers the Editor's prompts, selections and viewport queries from lines typed at the command
 * line through HostCore, working against the drawing database of the HostDocument behind the
 * editor. Each prompt or selection sets the thread-static Active editor for its run and puts the
 * outer one back in a finally block, so a prompt started from another prompt's event handler
 * unwinds correctly. DoPrompt wraps options.DoIt between a prompting event and a prompted event,
 * both chosen by the options type. GetSelection loops over typed lines, grows an ObjectId list and
 * raises the added, removed and ending events as it goes. The Select* methods test entity extents
 * in plan and share SelectionResult, which turns an empty normal result into an error.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;
using StandIn;

namespace Autodesk.AutoCAD.EditorInput
{
/// <summary>
/// The Editor's prompts, selections and drags as the stand-in's command line answers them
/// (StandIn.HostCore): each typed line is one answer; "*Cancel*" or the end of input cancels.
/// Points are typed as x,y[,z], objects by their handle (hex).
/// </summary>
public sealed partial class Editor
{
    /// <summary>The editor whose prompt, selection or drag is running, or null.</summary>
    [ThreadStatic] internal static Editor Active;

    /// <summary>
    /// Null until CurrentUserCoordinateSystem is set; while it is null, the getter derives the UCS
    /// from the database each time it is read.
    /// </summary>
    private Matrix3d? m_ucs;
    /// <summary>
    /// Set by SwitchToModelSpace and cleared by SwitchToPaperSpace; it picks the viewport index in
    /// ActiveViewportId and the number returned by GetViewportNumber.
    /// </summary>
    private bool m_floatingModelSpace;

    /// <summary>The stand-in document behind this editor's document.</summary>
    internal unsafe HostDocument Host
    {
        // Resolves the document's unmanaged pointer to its managed HostDocument through
        // Native.Get; every database-dependent member below reaches the drawing this way.
        get { return Native.Get<HostDocument>(m_doc.UnmanagedObject.ToPointer()); }
    }

    #region Prompts

    /// <summary>Runs one prompt: raises its prompting event, reads the answer, raises its prompted event.</summary>
    internal PromptResult DoPrompt(PromptOptions options)
    {
        // Keeps the outer active editor so that it is restored even when DoIt or an event handler
        // throws.
        Editor outer = Active;
        Active = this;
        try
        {
            FirePrompting(options);
            // The result's concrete type must match the cast that FirePrompted applies for this
            // options type.
            PromptResult result = options.DoIt();
            FirePrompted(options, result);
            return result;
        }
        finally
        {
            Active = outer;
        }
    }

    private void FirePrompting(PromptOptions options)
    {
        switch (options)
        {
            case PromptPointOptions o: FirePromptingForPoint(new PromptPointOptionsEventArgs(o)); break;
            // Corner options have no event args of their own, so they are recast as point options
            // that carry the corner's base point with UseBasePoint forced on.
            case PromptCornerOptions o: FirePromptingForCorner(new PromptPointOptionsEventArgs(new PromptPointOptions(o.Message) { BasePoint = o.BasePoint, UseBasePoint = true })); break;
            case PromptDistanceOptions o: FirePromptingForDistance(new PromptDistanceOptionsEventArgs(o)); break;
            case PromptAngleOptions o: FirePromptingForAngle(new PromptAngleOptionsEventArgs(o)); break;
            case PromptIntegerOptions o: FirePromptingForInteger(new PromptIntegerOptionsEventArgs(o)); break;
            case PromptDoubleOptions o: FirePromptingForDouble(new PromptDoubleOptionsEventArgs(o)); break;
            case PromptStringOptions o: FirePromptingForString(new PromptStringOptionsEventArgs(o)); break;
            case PromptKeywordOptions o: FirePromptingForKeyword(new PromptKeywordOptionsEventArgs(o)); break;
            case PromptEntityOptions o: FirePromptingForEntity(new PromptEntityOptionsEventArgs(o)); break;
            case PromptNestedEntityOptions o: FirePromptingForNestedEntity(new PromptNestedEntityOptionsEventArgs(o)); break;
        }
    }

    private unsafe void FirePrompted(PromptOptions options, PromptResult result)
    {
        switch (options)
        {
            // Each case casts the result to the type that DoIt returns for these options; options
            // types not listed raise no prompted event.
            case PromptPointOptions _: FirePromptedForPoint(new PromptPointResultEventArgs((PromptPointResult)result)); break;
            case PromptCornerOptions _: FirePromptedForCorner(new PromptPointResultEventArgs((PromptPointResult)result)); break;
            case PromptDistanceOptions _: FirePromptedForDistance(new PromptDoubleResultEventArgs((PromptDoubleResult)result)); break;
            case PromptAngleOptions _: FirePromptedForAngle(new PromptDoubleResultEventArgs((PromptDoubleResult)result)); break;
            case PromptIntegerOptions _: FirePromptedForInteger(new PromptIntegerResultEventArgs((PromptIntegerResult)result)); break;
            case PromptDoubleOptions _: FirePromptedForDouble(new PromptDoubleResultEventArgs((PromptDoubleResult)result)); break;
            // String and keyword prompts pass the plain PromptResult unchanged.
            case PromptStringOptions _: FirePromptedForString(new PromptStringResultEventArgs(result)); break;
            case PromptKeywordOptions _: FirePromptedForKeyword(new PromptStringResultEventArgs(result)); break;
            case PromptEntityOptions _:
                // For entity prompts the ending event comes first; its args get no extra native
                // data and are disposed before the prompted event fires.
                using (PromptForEntityEndingEventArgs ending = new PromptForEntityEndingEventArgs((PromptEntityResult)result, null))
                    FirePromptForEntityEnding(ending);
                FirePromptedForEntity(new PromptEntityResultEventArgs((PromptEntityResult)result));
                break;
            case PromptNestedEntityOptions _: FirePromptedForNestedEntity(new PromptNestedEntityResultEventArgs((PromptNestedEntityResult)result)); break;
        }
    }

    /// <summary>The next typed answer, or null when the prompt is cancelled.</summary>
    internal static string Read(string prompt)
    {
        // End of input yields null, and a typed "*Cancel*" in any letter case is turned into null
        // as well, so callers test only for null; an empty line stays "" and means an empty
        // answer.
        string line = HostCore.ReadLine(prompt);
        return line == null || line.Equals("*Cancel*", StringComparison.OrdinalIgnoreCase) ? null : line;
    }

    internal static void Say(string message)
    {
        HostCore.WriteLine(message);
    }

    internal static bool TryParseNumber(string text, out double value)
    {
        // The invariant culture makes "1.5" parse the same on every locale; the comma stays free
        // as the separator between point coordinates. NumberStyles.Float also accepts a sign, an
        // exponent and surrounding spaces, so " -2e3 " reads as -2000.
        return double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
    }

    /// <summary>A distance or an angle typed in the current units, read by a Converter function.</summary>
    internal static bool TryConvert(Func<string, double> convert, string text, out double value)
    {
        // Only converter errors and format errors become false; any other exception goes on to the
        // caller.
        try
        {
            value = convert(text);
            return true;
        }
        catch (System.Exception e) when (e is Autodesk.AutoCAD.Runtime.Exception || e is FormatException)
        {
            value = 0;
            return false;
        }
    }

    /// <summary>Reads "x,y[,z]", or "@dx,dy[,dz]" from a base point when there is one.</summary>
    internal static bool TryParsePoint(string text, Point3d? basePoint, out Point3d point)
    {
        point = Point3d.Origin;
        // "@" counts as relative only when a base point exists; without one, "@1,2" keeps the "@"
        // in the first field, which does not parse, so the method returns false.
        bool relative = text.StartsWith("@") && basePoint.HasValue;
        string[] c = (relative ? text.Substring(1) : text).Split(',');
        double x = 0, y = 0, z = 0;
        // Two or three numeric fields are required, and z stays 0 when it is missing. For example,
        // "3,4" gives (3,4,0); with base (10,10,0), "@3,4" gives (13,14,0); "1,2,3,4" is refused.
        if (c.Length < 2 || c.Length > 3 || !TryParseNumber(c[0], out x) || !TryParseNumber(c[1], out y) || (c.Length == 3 && !TryParseNumber(c[2], out z)))
            return false;
        point = relative ? basePoint.Value + new Vector3d(x, y, z) : new Point3d(x, y, z);
        return true;
    }

    /// <summary>Shows a typed point to the point monitors and filters; true when a filter asks for another point.</summary>
    internal unsafe bool RetryPoint(Point3d point)
    {
        // Looks up the delegates registered behind the native handler fields; the "as" casts give
        // null when nothing is registered. With neither a monitor nor a filter there is nothing to
        // ask, so no retry is requested.
        PointMonitorEventHandler monitor = Module1.PointHandlers(m_pointMonitor) as PointMonitorEventHandler;
        PointFilterEventHandler filter = Module1.PointHandlers(m_pointFilter) as PointFilterEventHandler;
        if (monitor == null && filter == null)
            return false;
        // One native pointer to this object serves as both the input point and the filter result,
        // so a filter that asks for a retry sets input.Retry directly.
        InputPoint input = new InputPoint { Point = point };
        void* p = Native.ToPointer(input);
        try
        {
            if (filter != null)
                using (PointFilterEventArgs e = new PointFilterEventArgs((AcEdInputPoint*)p, (AcEdInputPointFilterResult*)p, m_pointFilter))
                    filter(this, e);
            // Monitors see the point only when no filter has asked for another one.
            if (monitor != null && !input.Retry)
                using (PointMonitorEventArgs e = new PointMonitorEventArgs((AcEdInputPoint*)p, null, m_pointMonitor))
                    monitor(this, e);
            return input.Retry;
        }
        finally
        {
            // The pointer from Native.ToPointer is freed even when a handler throws.
            Native.Release((IntPtr)p);
        }
    }

    /// <summary>The entity a typed handle names in this editor's drawing, or null.</summary>
    internal Entity EntityByHandle(string text)
    {
        long handle;
        ObjectId id;
        // Handles are typed in hex, so "2A" is handle 42. A text that is not hex, a handle that is
        // not in the drawing, or an erased object all give null; HexNumber also rejects a sign.
        if (!long.TryParse(text, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out handle)
            || !Host.Database.TryGetObjectId(new Handle(handle), out id) || id.IsErased)
            return null;
        // An object that is not an Entity comes back as null through the "as" cast.
        return id.GetObject(OpenMode.ForRead) as Entity;
    }

    internal static bool IsOnLockedLayer(Entity entity)
    {
        // A null layer id, or an id that is not a LayerTableRecord, counts as unlocked.
        LayerTableRecord layer = entity.LayerId.IsNull ? null : entity.LayerId.GetObject(OpenMode.ForRead) as LayerTableRecord;
        return layer != null && layer.IsLocked;
    }

    #endregion

    #region Selection

    public PromptSelectionResult GetSelection(SelectionFilter filter)
    {
        // Runs the typed selection loop below with a fresh PromptSelectionOptions and the given
        // filter.
        return GetSelection(new PromptSelectionOptions(), filter);
    }

    /// <summary>
    /// Each typed line adds objects by handle ("-handle" removes one), "ALL" adds every object of
    /// the drawing, a keyword goes to the options' KeywordInput handler; an empty line ends.
    /// </summary>
    public unsafe PromptSelectionResult GetSelection(PromptSelectionOptions options, SelectionFilter filter)
    {
        Editor outer = Active;
        Active = this;
        try
        {
            FirePromptingForSelection(new PromptSelectionOptionsEventArgs(options, filter));
            // These flags reach the selection events as an int and come only from AllowDuplicates
            // and SingleOnly.
            SelectionFlags flags = (options.AllowDuplicates ? SelectionFlags.Duplicates : 0) | (options.SingleOnly ? SelectionFlags.SinglePick : 0);
            // When NormalizeMessage gives null, the default "Select objects" prompt is shown.
            string prompt = PromptSelectionOptions.NormalizeMessage(options.MessageForAdding) ?? "\nSelect objects: ";
            List<ObjectId> selection = new List<ObjectId>();
            List<IntPtr> eventSets = new List<IntPtr>();
            // Copies the ids into a native block and records that block in eventSets, so every
            // block handed to event args is released together at the end. Each call takes a
            // snapshot, so later changes to the selection do not alter a set that was already
            // passed on.
            AcEdSelectionSet* Set(List<ObjectId> ids)
            {
                eventSets.Add(Native.PointerOf(ids.ToArray()));
                return (AcEdSelectionSet*)eventSets[eventSets.Count - 1].ToPointer();
            }
            // rc stays RTNORM unless the answer is cancelled; an empty line ends the loop with
            // whatever has been selected.
            int rc = Interop.RTNORM;
            for (;;)
            {
                string line = Read(prompt);
                if (line == null)
                {
                    rc = Interop.RTCAN;
                    break;
                }
                if (line.Length == 0)
                    break;
                List<ObjectId> added = new List<ObjectId>(), removed = new List<ObjectId>();
                int filtered = 0;
                foreach (string token in line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    // Tokens are split on spaces, so "1A  2B" gives two tokens. They are checked
                    // in order: keyword, then "ALL", then "-handle" removal, then a plain handle,
                    // and finally OnTextInput as other text. A keyword therefore wins over a
                    // handle, and a "-" token whose rest names no entity falls through to the
                    // later checks.
                    PromptKeyword keyword = options.Keywords.Match(token);
                    List<ObjectId> found = new List<ObjectId>();
                    if (keyword != null)
                        found.AddRange(options.OnTextInput(keyword.GlobalName, true) ?? new ObjectId[0]);
                    else if (token.Equals("ALL", StringComparison.OrdinalIgnoreCase))
                        found.AddRange(AllEntities(Host.Database));
                    else if (token.StartsWith("-") && EntityByHandle(token.Substring(1)) is Entity gone)
                    {
                        // A removal counts only when the id was selected; the continue skips the
                        // add loop because nothing is found.
                        if (selection.Remove(gone.ObjectId))
                            removed.Add(gone.ObjectId);
                        continue;
                    }
                    else if (EntityByHandle(token) is Entity picked)
                        found.Add(picked.ObjectId);
                    else
                        found.AddRange(options.OnTextInput(token, false) ?? new ObjectId[0]);
                    foreach (ObjectId id in found)
                    {
                        Entity entity = (Entity)id.GetObject(OpenMode.ForRead);
                        // Entities rejected by the filter or by a locked layer are only counted.
                        // Without AllowDuplicates, an id that is already selected is skipped
                        // silently and is counted nowhere.
                        if ((filter != null && !filter.Matches(entity)) || (options.RejectObjectsOnLockedLayers && IsOnLockedLayer(entity)))
                            filtered++;
                        else if (options.AllowDuplicates || !selection.Contains(id))
                        {
                            selection.Add(id);
                            added.Add(id);
                        }
                    }
                }
                // Example: three new entities and one filtered entity print "3 found, 1 filtered
                // out".
                Say(added.Count + " found" + (filtered > 0 ? ", " + filtered + " filtered out" : "") + (removed.Count > 0 ? ", " + removed.Count + " removed" : ""));
                // The added event gets two separate native sets: the whole selection and the ids
                // this line added.
                if (added.Count > 0)
                    using (SelectionAddedEventArgs e = new SelectionAddedEventArgs((int)flags, null, Set(selection), Set(added)))
                        FireSelectionAdded(e);
                if (removed.Count > 0)
                    using (SelectionRemovedEventArgs e = new SelectionRemovedEventArgs((int)flags, null, Set(selection), Set(removed), null, null))
                        FireSelectionRemoved(e);
                // SingleOnly ends after the first line that leaves something selected; a line that
                // adds nothing is asked again.
                if (options.SingleOnly && selection.Count > 0)
                    break;
            }
            // The ending event fires on cancel too, then with eCancel.
            Acad.PromptStatus ending = rc == Interop.RTCAN ? Acad.PromptStatus.eCancel : Acad.PromptStatus.eNormal;
            using (PromptForSelectionEndingEventArgs e = new PromptForSelectionEndingEventArgs(ending, (int)flags, null, Set(selection)))
                FirePromptForSelectionEnding(e);
            PromptSelectionResult result = SelectionResult(rc, selection);
            FirePromptedForSelection(new PromptSelectionResultEventArgs(result));
            // The native sets are released only after every event has fired, because the event
            // args point into them.
            eventSets.ForEach(Native.Release);
            return result;
        }
        finally
        {
            Active = outer;
        }
    }

    /// <summary>
    /// The result of a selection (an empty one is an error, as the host's is); its native name is
    /// the ids behind a stand-in pointer, released with the set.
    /// </summary>
    private static unsafe PromptSelectionResult SelectionResult(int rc, IEnumerable<ObjectId> ids)
    {
        ObjectId[] set = new List<ObjectId>(ids).ToArray();
        // Example: pressing Enter at once gives RTNORM with no ids, which becomes RTERROR; a
        // cancel stays RTCAN.
        if (rc == Interop.RTNORM && set.Length == 0)
            rc = Interop.RTERROR;
        // Only a normal result carries the native id set; error and cancel results get null.
        return new PromptSelectionResult(rc, rc == Interop.RTNORM ? (cn*)Native.ToPointer(set) : null);
    }

    /// <summary>The entities of every layout's space.</summary>
    private static IEnumerable<ObjectId> AllEntities(Database db)
    {
        // Walks every block table record but yields only from layout ones, which are model and
        // paper spaces; block definitions and erased ids are skipped. The iterator is lazy, so
        // objects are opened as the caller enumerates.
        BlockTable table = (BlockTable)db.BlockTableId.GetObject(OpenMode.ForRead);
        foreach (ObjectId btrId in table)
        {
            BlockTableRecord btr = (BlockTableRecord)btrId.GetObject(OpenMode.ForRead);
            if (btr.IsLayout)
                foreach (ObjectId id in btr)
                    if (!id.IsErased)
                        yield return id;
        }
    }

    /// <summary>The entities of the current space whose extents the test takes (min, max corners).</summary>
    private PromptSelectionResult SelectByExtents(SelectionFilter filter, Func<Point3d, Point3d, bool> test)
    {
        Database db = Host.Database;
        List<ObjectId> ids = new List<ObjectId>();
        // Only the current space is searched here, unlike AllEntities.
        foreach (ObjectId id in (BlockTableRecord)db.CurrentSpaceId.GetObject(OpenMode.ForRead))
        {
            Entity entity = id.IsErased ? null : id.GetObject(OpenMode.ForRead) as Entity;
            // Erased ids, non-entities and entities whose Bounds are null never reach the test.
            Extents3d? box = entity?.Bounds;
            if (box.HasValue && test(box.Value.MinPoint, box.Value.MaxPoint) && (filter == null || filter.Matches(entity)))
                ids.Add(id);
        }
        return SelectionResult(Interop.RTNORM, ids);
    }

    public PromptSelectionResult SelectAll(SelectionFilter filter)
    {
        // The filter is applied after gathering, and there is no locked-layer check on this path.
        List<ObjectId> ids = new List<ObjectId>(AllEntities(Host.Database));
        if (filter != null)
            ids.RemoveAll(id => !filter.Matches((Entity)id.GetObject(OpenMode.ForRead)));
        return SelectionResult(Interop.RTNORM, ids);
    }

    public PromptSelectionResult SelectWindow(Point3d pt1, Point3d pt2, SelectionFilter filter)
    {
        // Both extent corners must lie inside the rectangle spanned by pt1 and pt2 in either
        // order, so the entity lies wholly inside; Z is ignored.
        return SelectByExtents(filter, (min, max) => InBox(min, pt1, pt2) && InBox(max, pt1, pt2));
    }

    public PromptSelectionResult SelectCrossingWindow(Point3d pt1, Point3d pt2, SelectionFilter filter, bool forceSubEntitySelection)
    {
        // Selects when the X and Y intervals overlap. For example, extents 0..2 against a window
        // from 5 to 1 give max(0,1)=1 ≤ min(2,5)=2, so the entity is selected; touching edges
        // count.
        return SelectByExtents(filter, (min, max) => Math.Max(min.X, Math.Min(pt1.X, pt2.X)) <= Math.Min(max.X, Math.Max(pt1.X, pt2.X))
            && Math.Max(min.Y, Math.Min(pt1.Y, pt2.Y)) <= Math.Min(max.Y, Math.Max(pt1.Y, pt2.Y)));
    }

    public PromptSelectionResult SelectWindowPolygon(Point3dCollection polygon, SelectionFilter filter)
    {
        // All four plan corners of the extents must fall inside the polygon.
        return SelectByExtents(filter, (min, max) => Array.TrueForAll(Corners(min, max), c => InPolygon(c, polygon)));
    }

    public PromptSelectionResult SelectCrossingPolygon(Point3dCollection polygon, SelectionFilter filter)
    {
        // Selects when any extent corner is inside the closed polygon, or any of its edges passes
        // through the box; this covers a polygon lying wholly inside the box.
        return SelectByExtents(filter, (min, max) => Array.Exists(Corners(min, max), c => InPolygon(c, polygon)) || CrossesBox(polygon, true, min, max));
    }

    public PromptSelectionResult SelectFence(Point3dCollection fence, SelectionFilter filter)
    {
        // A fence is an open path, so only its own segments are tested; it is not closed back to
        // its start.
        return SelectByExtents(filter, (min, max) => CrossesBox(fence, false, min, max));
    }

    private static bool InBox(Point3d p, Point3d a, Point3d b)
    {
        // Bounds are inclusive, and Z is not compared.
        return p.X >= Math.Min(a.X, b.X) && p.X <= Math.Max(a.X, b.X) && p.Y >= Math.Min(a.Y, b.Y) && p.Y <= Math.Max(a.Y, b.Y);
    }

    private static Point3d[] Corners(Point3d min, Point3d max)
    {
        // The corners are set at Z 0, since every test uses only X and Y.
        return new[] { min, new Point3d(max.X, min.Y, 0), max, new Point3d(min.X, max.Y, 0) };
    }

    private static bool InPolygon(Point3d p, Point3dCollection polygon)
    {
        bool inside = false;
        // Even-odd ray casting: each edge that straddles p's Y and crosses to the right of p flips
        // the flag. Straddling ensures the divisor is nonzero. Example: for square
        // (0,0),(4,0),(4,4),(0,4) and p=(1,1), only edge x=4 flips, so the point is inside. An
        // empty polygon gives false.
        for (int i = 0, j = polygon.Count - 1; i < polygon.Count; j = i++)
            if ((polygon[i].Y > p.Y) != (polygon[j].Y > p.Y)
                && p.X < polygon[j].X + (p.Y - polygon[j].Y) * (polygon[i].X - polygon[j].X) / (polygon[i].Y - polygon[j].Y))
                inside = !inside;
        return inside;
    }

    /// <summary>Whether a segment of the path (closed for a polygon) passes through the box, in plan.</summary>
    private static bool CrossesBox(Point3dCollection path, bool closed, Point3d min, Point3d max)
    {
        // An open path tests segments i to i+1; a closed one also tests the last point back to the
        // first through the modulo. An empty path tests nothing.
        for (int i = 0; i + (closed ? 0 : 1) < path.Count; i++)
        {
            Point3d a = path[i], b = path[(i + 1) % path.Count];
            double t0 = 0, t1 = 1;
            // Liang–Barsky clipping against the left, right, bottom and top edges, with t in [0,1]
            // along a→b. A negative p enters and raises t0, a positive p leaves and lowers t1, and
            // a zero p is parallel, so it misses when q is negative.
            double[] p = { a.X - b.X, b.X - a.X, a.Y - b.Y, b.Y - a.Y }, q = { a.X - min.X, max.X - a.X, a.Y - min.Y, max.Y - a.Y };
            bool hit = true;
            for (int k = 0; k < 4 && hit; k++)
            {
                if (p[k] == 0)
                    hit = q[k] >= 0;
                else if (p[k] < 0)
                    t0 = Math.Max(t0, q[k] / p[k]);
                else
                    t1 = Math.Min(t1, q[k] / p[k]);
            }
            // Example: box (0,0)-(2,2) and segment (-1,1)-(3,1) give t0=0.25 and t1=0.75, so the
            // segment hits.
            if (hit && t0 <= t1)
                return true;
        }
        return false;
    }

    /// <summary>The objects picked before the command (the document's implied selection).</summary>
    public PromptSelectionResult SelectImplied()
    {
        // Erased ids are dropped; an empty implied selection comes back as RTERROR.
        return SelectionResult(Interop.RTNORM, Host.ImpliedSelection.FindAll(id => !id.IsErased));
    }

    public void SetImpliedSelection(ObjectId[] selectedObjects)
    {
        Host.SetImpliedSelection(selectedObjects);
    }

    public void SetImpliedSelection(SelectionSet selectionSet)
    {
        // A null set is passed to the host as a null array.
        SetImpliedSelection(selectionSet?.GetObjectIds());
    }

    #endregion

    #region Misc

    /// <summary>Writes to the command line; the message is formatted when parameters are given.</summary>
    public void WriteMessage(string message, params object[] parameter)
    {
        // Without parameters the text is written as it is, so braces in it are not read as format
        // items; no newline is added.
        HostCore.Write(parameter == null || parameter.Length == 0 ? message : string.Format(message, parameter));
    }

    /// <summary>Whether the document is between commands.</summary>
    public bool IsQuiescent
    {
        // A missing host counts as quiescent; otherwise an empty CommandInProgress means no
        // command is running.
        get { return Host == null || Host.CommandInProgress.Length == 0; }
    }

    /// <summary>The UCS of the current viewport; it starts as the drawing's UCS.</summary>
    public Matrix3d CurrentUserCoordinateSystem
    {
        get
        {
            Database db = Host.Database;
            // Maps world axes onto the database UCS origin and X/Y directions, with Z as their
            // cross product. Once a value is set, it holds even if the database UCS changes.
            return m_ucs ?? Matrix3d.AlignCoordinateSystem(Point3d.Origin, Vector3d.XAxis, Vector3d.YAxis, Vector3d.ZAxis,
                db.Ucsorg, db.Ucsxdir, db.Ucsydir, db.Ucsxdir.CrossProduct(db.Ucsydir));
        }
        set { m_ucs = value; }
    }

    /// <summary>
    /// The current viewport: the active viewport record in model space; in a layout its paper-space
    /// viewport, or its first floating viewport after SwitchToModelSpace.
    /// </summary>
    public ObjectId ActiveViewportId
    {
        get
        {
            Database db = Host.Database;
            // In model space (TileMode), the current viewport table record is returned.
            if (db.TileMode)
                return db.CurrentViewportTableRecordId;
            ObjectIdCollection viewports = LayoutViewports();
            // In a layout, viewports[0] is taken as the paper-space viewport and index 1 as the
            // first floating one. Example: three viewports in floating model space give index 1; a
            // single viewport falls back to 0; none gives ObjectId.Null.
            int index = m_floatingModelSpace && viewports.Count > 1 ? 1 : 0;
            return viewports.Count > index ? viewports[index] : ObjectId.Null;
        }
    }

    /// <summary>The viewport entity that is current in a layout; none in model space.</summary>
    public ObjectId CurrentViewportObjectId
    {
        get { return Host.Database.TileMode ? ObjectId.Null : ActiveViewportId; }
    }

    private ObjectIdCollection LayoutViewports()
    {
        return ((Layout)LayoutManager.Current.CurrentLayoutId.GetObject(OpenMode.ForRead)).GetViewports();
    }

    /// <summary>From a layout's paper space into model space through its first floating viewport.</summary>
    public void SwitchToModelSpace()
    {
        // Requires a layout that has a floating viewport besides the paper-space one.
        if (Host.Database.TileMode || LayoutViewports().Count < 2)
            throw new Runtime.Exception(ErrorStatus.NoSwitchToPSpace);
        m_floatingModelSpace = true;
    }

    public void SwitchToPaperSpace()
    {
        m_floatingModelSpace = false;
    }

    /// <summary>The stand-in's one viewport shows the drawing 1:1, so screen and plan coordinates coincide.</summary>
    public int GetViewportNumber(System.Windows.Point point)
    {
        // The point does not affect the result: model space or floating model space gives 2, and
        // paper space gives 1.
        return Host.Database.TileMode || m_floatingModelSpace ? 2 : 1;
    }

    public System.Windows.Point PointToScreen(Point3d pt, int viewportNumber)
    {
        // X and Y pass through unchanged, and Z is dropped.
        return new System.Windows.Point(pt.X, pt.Y);
    }

    public Point3d PointToWorld(System.Windows.Point pt, int viewportNumber)
    {
        return new Point3d(pt.X, pt.Y, 0);
    }

    public Point3d PointToWorld(System.Windows.Point pt)
    {
        return PointToWorld(pt, GetViewportNumber(pt));
    }

    public EditorUserInteraction StartUserInteraction(IntPtr hwnd)
    {
        // Control.FromHandle gives null for a handle that is not a Windows Forms control, and that
        // null is passed on.
        return new EditorUserInteraction(this, System.Windows.Forms.Control.FromHandle(hwnd));
    }

    #endregion

    #region Input Context Event Stuff

    /// <summary>
    /// Sets an event's flag on the input-context reactor, made on first use; the reactor hears the
    /// command line's idle and command-start notices as the quiescent-state events.
    /// </summary>
    private unsafe void addInputContextEvent(long flag)
    {
        // The reactor is made once per editor, and both subscriptions happen only then; later
        // calls just OR in their flag.
        if (m_contextReactor == null)
        {
            // The first long of this 32-byte block serves as the flag word OR-ed below.
            m_contextReactor = (AcMgInputContextReactor*)Module1.@new(32ul);
            HostDocument host = Host;
            // Idle fires for every document, so the captured host is compared with
            // HostCore.Current and only this document enters the quiescent state.
            HostCore.Idle += () => { if (HostCore.Current == host) FireEnteringQuiescentState(EventArgs.Empty); };
            // Only the document's "CommandWillStart" notice raises LeavingQuiescentState; other
            // event names are ignored.
            host.Event += (name, arg) => { if (name == "CommandWillStart") FireLeavingQuiescentState(EventArgs.Empty); };
        }
        *(long*)m_contextReactor |= flag;
    }

    #endregion
}

public sealed partial class InputPointContext
{
    /// <summary>The point that was input.</summary>
    public unsafe Point3d ComputedPoint
    {
        get { return NativeMethods.GetInputPointComputedPoint(m_pImp); }
    }

    /// <summary>The stand-in defines no custom object snaps.</summary>
    private static unsafe CustomObjectSnapMode[] GetCustomObjectSnapModes(void* modes)
    {
        // Always empty, whatever the modes pointer holds.
        return new CustomObjectSnapMode[0];
    }
}

/// <summary>The input-context reactor's flag of each Editor event.</summary>
internal static class ProxyFlags
{
    /// <summary>
    /// Each event has its own bit, 0 through 30, so the flags combine by OR in the reactor's flag
    /// word without overlap; the 1L keeps every shift in long.
    /// </summary>
    internal const long PromptingForPoint = 1L << 0, PromptedForPoint = 1L << 1, PromptingForAngle = 1L << 2, PromptedForAngle = 1L << 3,
        PromptingForDistance = 1L << 4, PromptedForDistance = 1L << 5, PromptingForCorner = 1L << 6, PromptedForCorner = 1L << 7,
        PromptingForString = 1L << 8, PromptedForString = 1L << 9, PromptingForKeyword = 1L << 10, PromptedForKeyword = 1L << 11,
        PromptingForInteger = 1L << 12, PromptedForInteger = 1L << 13, PromptingForDouble = 1L << 14, PromptedForDouble = 1L << 15,
        PromptingForEntity = 1L << 16, PromptedForEntity = 1L << 17, PromptingForNestedEntity = 1L << 18, PromptedForNestedEntity = 1L << 19,
        EnteringQuiescentState = 1L << 20, LeavingQuiescentState = 1L << 21, PromptingForSelection = 1L << 22, SelectionAdded = 1L << 23,
        Rollover = 1L << 24, SelectionRemoved = 1L << 25, PromptForSelectionEnding = 1L << 26, PromptedForSelection = 1L << 27,
        PromptForEntityEnding = 1L << 28, Dragging = 1L << 29, DraggingEnded = 1L << 30;
}
}
