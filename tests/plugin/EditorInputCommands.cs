/*
 * Commands that each issue one kind of Editor prompt on the active document and echo the prompt
 * status and value as a line starting with =>, formatted in invariant culture. EIADD builds a
 * line, a circle and a block reference to a block holding a line, and prints their handles so
 * answers to later picks can be matched against them. EIPICK leaves an implied selection for
 * EIIMPLIED to read. EIDRAG moves a circle that is never added to the database through the nested
 * CenterJig.
 */
using System;
using System.Globalization;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;

[assembly: CommandClass(typeof(TestPlugin.EditorInputCommands))]

namespace TestPlugin
{
    /// <summary>Commands that ask through the Editor as a part would and write what they got.</summary>
    public class EditorInputCommands
    {
        /// <summary>
        /// Looked up on each use, so it follows whichever document is active.
        /// </summary>
        private static Editor Ed => Application.DocumentManager.MdiActiveDocument.Editor;

        /// <summary>
        /// Invariant culture keeps decimal points in numbers and points the same on any machine
        /// locale.
        /// </summary>
        private static void Say(object value) => Ed.WriteMessage("\n=> " + Convert.ToString(value, CultureInfo.InvariantCulture) + "\n");

        /// <summary>
        /// At most four decimals with trailing zeros dropped: 10 gives 10, 2.5 gives 2.5, 0.123456
        /// gives 0.1235.
        /// </summary>
        private static string Num(double value) => value.ToString("0.####", CultureInfo.InvariantCulture);

        /// <summary>
        /// A null set gives an empty string rather than failing on GetObjectIds.
        /// </summary>
        private static string Handles(SelectionSet set) => set == null ? "" : string.Join(" ", Array.ConvertAll(set.GetObjectIds(), id => id.Handle.ToString()));

        /// <summary>
        /// Appends to the given block record and registers the entity with the transaction, which
        /// must be committed for it to persist.
        /// </summary>
        private static ObjectId Add(Entity entity, Transaction tr, ObjectId spaceId)
        {
            ObjectId id = ((BlockTableRecord)tr.GetObject(spaceId, OpenMode.ForWrite)).AppendEntity(entity);
            tr.AddNewlyCreatedDBObject(entity, true);
            return id;
        }

        /// <summary>Adds a line, a circle and a reference at (10,0) to a block holding a line; writes their handles.</summary>
        [CommandMethod("EIADD")]
        public static void AddObjects()
        {
            Database db = Application.DocumentManager.MdiActiveDocument.Database;
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                // A GUID in N form keeps the block name unique across runs.
                BlockTableRecord block = new BlockTableRecord { Name = "EI" + Guid.NewGuid().ToString("N") };
                ObjectId blockId = ((BlockTable)tr.GetObject(db.BlockTableId, OpenMode.ForWrite)).Add(block);
                tr.AddNewlyCreatedDBObject(block, true);
                ObjectId inner = Add(new Line(Point3d.Origin, new Point3d(1, 0, 0)), tr, blockId);
                // The reference at (10,0) shows the block's inner line from (10,0) to (11,0), next
                // to the model-space line from the origin to (10,0).
                Ed.WriteMessage("\nline=" + Add(new Line(Point3d.Origin, new Point3d(10, 0, 0)), tr, db.CurrentSpaceId).Handle
                    + " circle=" + Add(new Circle(new Point3d(5, 5, 0), Vector3d.ZAxis, 2), tr, db.CurrentSpaceId).Handle
                    + " ref=" + Add(new BlockReference(new Point3d(10, 0, 0), blockId), tr, db.CurrentSpaceId).Handle + " inner=" + inner.Handle + "\n");
                tr.Commit();
            }
        }

        [CommandMethod("EIPOINT")]
        public static void Point()
        {
            // UNDO is the global keyword; on Keyword status its text is printed instead of the
            // point.
            PromptPointResult r = Ed.GetPoint(new PromptPointOptions("\nSpecify point or [Undo]", "UNDO"));
            Say(r.Status + " " + (r.Status == PromptStatus.Keyword ? r.StringResult : r.Value.ToString()));
        }

        [CommandMethod("EICORNER")]
        public static void Corner()
        {
            // The corner rectangle is rubber-banded from (1,1,0).
            PromptPointResult r = Ed.GetCorner("\nSpecify other corner: ", new Point3d(1, 1, 0));
            Say(r.Status + " " + r.Value);
        }

        [CommandMethod("EIDIST")]
        public static void Distance()
        {
            // Zero and negative distances are refused; Enter alone returns the default 10.
            PromptDoubleResult r = Ed.GetDistance(new PromptDistanceOptions("\nSpecify diameter") { AllowNegative = false, AllowZero = false, DefaultValue = 10, UseDefaultValue = true });
            Say(r.Status + " " + Num(r.Value));
        }

        [CommandMethod("EIANGLE")]
        public static void Angle()
        {
            PromptDoubleResult r = Ed.GetAngle("\nSpecify rotation angle: ");
            Say(r.Status + " " + Num(r.Value));
        }

        [CommandMethod("EIINT")]
        public static void Integer()
        {
            // Values outside 0 to 80 are refused; Enter alone gives 25.
            PromptIntegerResult r = Ed.GetInteger(new PromptIntegerOptions("\nEnter fade value (0-80)") { LowerLimit = 0, UpperLimit = 80, DefaultValue = 25, UseDefaultValue = true });
            Say(r.Status + " " + r.Value);
        }

        [CommandMethod("EIDOUBLE")]
        public static void Double()
        {
            PromptDoubleResult r = Ed.GetDouble("\nEnter scale factor: ");
            Say(r.Status + " " + Num(r.Value));
        }

        [CommandMethod("EISTRING")]
        public static void String()
        {
            // Without AllowSpaces a space ends this input; the second prompt allows spaces and
            // gives none on Enter.
            PromptResult name = Ed.GetString("\nEnter name: ");
            PromptResult text = Ed.GetString(new PromptStringOptions("\nEnter text") { AllowSpaces = true, DefaultValue = "none", UseDefaultValue = true });
            Say("[" + name.StringResult + "] [" + text.StringResult + "]");
        }

        [CommandMethod("EIKEYWORD")]
        public static void Keyword()
        {
            // The second argument holds the global names; Enter alone picks CONTRAST.
            PromptKeywordOptions o = new PromptKeywordOptions("\nEnter option [Fade/Contrast/Monochrome]", "FADE CONTRAST MONOCHROME");
            o.Keywords.Default = "CONTRAST";
            PromptResult r = Ed.GetKeywords(o);
            Say(r.Status + " " + r.StringResult);
        }

        [CommandMethod("EIENTITY")]
        public static void EntityPick()
        {
            PromptEntityOptions o = new PromptEntityOptions("\nSelect circle: ");
            o.SetRejectMessage("\nMust be a circle.");
            // Passing true restricts the pick to Circle exactly; any other object gets the reject
            // message.
            o.AddAllowedClass(typeof(Circle), true);
            PromptEntityResult r = Ed.GetEntity(o);
            Say(r.Status + " " + r.ObjectId.Handle);
        }

        [CommandMethod("EINESTED")]
        public static void Nested()
        {
            PromptNestedEntityResult r = Ed.GetNestedEntity("\nSelect nested object: ");
            // The containers list the references enclosing the pick, and the origin through
            // Transform gives the reference's insertion, e.g. (10,0,0) for the inner line of
            // EIADD's unrotated, unscaled reference.
            Say(r.Status + " " + r.ObjectId.Handle + " in " + string.Join(",", Array.ConvertAll(r.GetContainers(), id => id.Handle.ToString())) + " at " + Point3d.Origin.TransformBy(r.Transform));
        }

        [CommandMethod("EISELECT")]
        public static void Select()
        {
            // DxfCode.Start filters on the entity type name, so only circles are kept.
            PromptSelectionResult r = Ed.GetSelection(new SelectionFilter(new[] { new TypedValue((int)DxfCode.Start, "CIRCLE") }));
            Say(r.Status + " " + Handles(r.Value));
        }

        /// <summary>Leaves the objects picked as the implied selection (Redraw keeps it), as a command does before handing on to another.</summary>
        [CommandMethod("EIPICK", CommandFlags.Redraw)]
        public static void Pick()
        {
            PromptSelectionResult r = Ed.GetSelection();
            // Only an OK selection becomes implied; on cancel the pickfirst set is left as it was.
            if (r.Status == PromptStatus.OK)
                Ed.SetImpliedSelection(r.Value.GetObjectIds());
        }

        /// <summary>
        /// UsePickSet lets SelectImplied read what was selected before the command started.
        /// </summary>
        [CommandMethod("EIIMPLIED", CommandFlags.UsePickSet)]
        public static void Implied()
        {
            PromptSelectionResult r = Ed.SelectImplied();
            Say(r.Status + " " + Handles(r.Value));
        }

        [CommandMethod("EIFILES")]
        public static void Files()
        {
            Say(Ed.GetFileNameForOpen(new PromptOpenFileOptions("\nSelect text file") { Filter = "Text (*.txt)|*.txt" }).StringResult);
            Say(Ed.GetFileNameForSave(new PromptSaveFileOptions("\nSave drawing as") { Filter = "Drawing (*.dwg)|*.dwg" }).StringResult);
        }

        /// <summary>Drags a new circle by its center with an EntityJig.</summary>
        [CommandMethod("EIDRAG")]
        public static void Drag()
        {
            Circle circle = new Circle(Point3d.Origin, Vector3d.ZAxis, 1);
            // The circle is never appended to a database; after the drag its Center holds the last
            // point Update applied.
            PromptResult r = Ed.Drag(new CenterJig(circle));
            Say(r.Status + " center " + circle.Center);
        }

        private sealed class CenterJig : EntityJig
        {
            /// <summary>
            /// Starts at the origin, the circle's own center, so a first sample at the origin
            /// reports NoChange.
            /// </summary>
            private Point3d m_center;

            public CenterJig(Circle circle) : base(circle)
            {
            }

            protected override SamplerStatus Sampler(JigPrompts prompts)
            {
                PromptPointResult r = prompts.AcquirePoint(new JigPromptPointOptions("\nSpecify center: "));
                // Any status other than OK, such as Cancel, ends the drag.
                if (r.Status != PromptStatus.OK)
                    return SamplerStatus.Cancel;
                // An unchanged point returns NoChange so the circle is not redrawn for nothing.
                if (r.Value.IsEqualTo(m_center))
                    return SamplerStatus.NoChange;
                m_center = r.Value;
                return SamplerStatus.OK;
            }

            /// <summary>
            /// Copies the sampled center to the circle; returning true tells the jig the entity was
            /// updated.
            /// </summary>
            protected override bool Update()
            {
                ((Circle)Entity).Center = m_center;
                return true;
            }
        }
    }
}
