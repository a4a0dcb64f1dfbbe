/*
 * Places a new underlay reference by dragging it in three stages: insertion point, scale, then
 * rotation. The caller sets PromptType before each drag. Sampler reads the value for that stage
 * into a property, and Update copies all three properties onto the reference so the preview
 * follows the cursor. The scale and rotation prompts measure from InsertionPoint, so the point
 * stage has to run first. The Unit keyword changes the drawing's insertion units without touching
 * the jig's own values.
 */
using System;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Application = Autodesk.AutoCAD.ApplicationServices.Application;

namespace Autodesk.AutoCAD.Underlay
{
    /// <summary>
    /// What the attach jig asks for in its next drag.
    /// </summary>
    public enum PromptTypeOptions
    {
        InsertionPoint,
        ScaleFactor,
        RotationFactor
    }

    /// <summary>
    /// Drags a new underlay reference into place: its insertion point, then its scale (a number,
    /// or a point whose distance from the insertion point is the scale; the Unit option changes
    /// the drawing's insertion units, which the default scale follows), then its rotation.
    /// </summary>
    public class UnderlayAttachJig : EntityJig
    {
        /// <summary>
        /// Shown only in the prompt text, and only while PageNumberEnable is set.
        /// </summary>
        private readonly int m_pageNumber;
        /// <summary>
        /// Kept apart from RotationFactor, which changes with every sample, so the rotation prompt
        /// always offers the value given at construction.
        /// </summary>
        private readonly double m_defaultRotation;

        /// <summary>
        /// Scale and rotation start at their defaults, so Update shows them before they are asked
        /// for. InsertionPoint starts at the origin.
        /// </summary>
        public UnderlayAttachJig(UnderlayReference underlay, Scale3d defaultScale, double defaultRotation, int pageNumber)
            : base(underlay)
        {
            DefaultScale = defaultScale;
            ScaleFactor = defaultScale;
            m_defaultRotation = defaultRotation;
            RotationFactor = defaultRotation;
            m_pageNumber = pageNumber;
            // A factor of 1 means no conversion until the caller sets another.
            UnitsConversionFactor = 1.0;
        }

        /// <summary>
        /// Chooses which value the next Sampler call acquires.
        /// </summary>
        public PromptTypeOptions PromptType { get; set; }

        /// <summary>Whether the prompts name the page being placed (several pages in one attach).</summary>
        public bool PageNumberEnable { get; set; }

        public Point3d InsertionPoint { get; set; }

        public Scale3d ScaleFactor { get; set; }

        /// <summary>Radians.</summary>
        public double RotationFactor { get; set; }

        /// <summary>The scale an empty answer takes.</summary>
        public Scale3d DefaultScale { get; set; }

        /// <summary>Sheet units to drawing units; the default scale that the attach sets includes it.</summary>
        public double UnitsConversionFactor { get; set; }

        /// <summary>
        /// For example, page 3 with PageNumberEnable gives "Specify insertion point for page 3";
        /// without it, the suffix is empty.
        /// </summary>
        private string ForPage
        {
            get { return PageNumberEnable ? " for page " + m_pageNumber : ""; }
        }

        protected override SamplerStatus Sampler(JigPrompts prompts)
        {
            switch (PromptType)
            {
                case PromptTypeOptions.InsertionPoint:
                    {
                        JigPromptPointOptions options = new JigPromptPointOptions("\nSpecify insertion point" + ForPage);
                        PromptPointResult result = prompts.AcquirePoint(options);
                        if (result.Status != PromptStatus.OK)
                            return Ended(result.Status);
                        // An unmoved cursor returns NoChange, so the preview is not redrawn. A
                        // first sample exactly at the origin also counts as unchanged.
                        if (result.Value.IsEqualTo(InsertionPoint))
                            return SamplerStatus.NoChange;
                        InsertionPoint = result.Value;
                        return SamplerStatus.OK;
                    }
                case PromptTypeOptions.ScaleFactor:
                    {
                        JigPromptDistanceOptions options = new JigPromptDistanceOptions("\nSpecify scale factor" + ForPage + " [Unit]", "Unit");
                        // The scale is uniform, so only X is offered as the default.
                        options.DefaultValue = DefaultScale.X;
                        // With a base point, a picked point's distance from the insertion point
                        // becomes the scale.
                        options.BasePoint = InsertionPoint;
                        options.UseBasePoint = true;
                        // Zero and negative answers are refused, so the scale stays positive.
                        options.UserInputControls = UserInputControls.NoZeroResponseAccepted | UserInputControls.NoNegativeResponseAccepted;
                        PromptDoubleResult result = prompts.AcquireDistance(options);
                        if (result.Status == PromptStatus.Keyword)
                        {
                            // The units prompt runs inside the sampler, and the sample counts as
                            // no change to the preview.
                            AskUnits();
                            return SamplerStatus.NoChange;
                        }
                        if (result.Status != PromptStatus.OK)
                            return Ended(result.Status);
                        // One number scales all three axes: 2.5 gives (2.5, 2.5, 2.5).
                        ScaleFactor = new Scale3d(result.Value);
                        return SamplerStatus.OK;
                    }
                // Covers RotationFactor and any other PromptType value.
                default:
                    {
                        JigPromptAngleOptions options = new JigPromptAngleOptions("\nSpecify rotation angle" + ForPage);
                        options.DefaultValue = m_defaultRotation;
                        options.BasePoint = InsertionPoint;
                        options.UseBasePoint = true;
                        PromptDoubleResult result = prompts.AcquireAngle(options);
                        if (result.Status != PromptStatus.OK)
                            return Ended(result.Status);
                        // Stored in radians, as the angle prompt returns it.
                        RotationFactor = result.Value;
                        return SamplerStatus.OK;
                    }
            }
        }

        /// <summary>
        /// Writes all three values on every call, changed or not. Returning true has the reference
        /// redrawn.
        /// </summary>
        protected override bool Update()
        {
            UnderlayReference underlay = (UnderlayReference)Entity;
            underlay.Position = InsertionPoint;
            underlay.ScaleFactors = ScaleFactor;
            underlay.Rotation = RotationFactor;
            return true;
        }

        private static SamplerStatus Ended(PromptStatus status)
        {
            // Only Cancel ends the drag as cancelled; any other status, such as None or Error,
            // counts as no change.
            return status == PromptStatus.Cancel ? SamplerStatus.Cancel : SamplerStatus.NoChange;
        }

        /// <summary>
        /// The Unit option: sets the drawing's insertion units by name.
        /// </summary>
        private static void AskUnits()
        {
            Database db = Application.DocumentManager.MdiActiveDocument.Database;
            Editor ed = Application.DocumentManager.MdiActiveDocument.Editor;
            // The prompt lists every UnitsValue name, and the current insertion units are offered
            // as the default.
            PromptStringOptions options = new PromptStringOptions("\nEnter insertion units of the drawing (" + string.Join(", ", Enum.GetNames(typeof(UnitsValue))) + ")");
            options.DefaultValue = db.Insunits.ToString();
            options.UseDefaultValue = true;
            PromptResult result = ed.GetString(options);
            UnitsValue units;
            // TryParse ignores case and also accepts numbers, such as "99", that name no member,
            // so IsDefined drops those. Any answer that fails leaves the insertion units as they
            // were.
            if (result.Status == PromptStatus.OK && Enum.TryParse(result.StringResult, true, out units) && Enum.IsDefined(typeof(UnitsValue), units))
                db.Insunits = units;
        }
    }
}
