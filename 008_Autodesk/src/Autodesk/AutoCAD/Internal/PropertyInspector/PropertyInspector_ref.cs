/*
 * Declares ids for property-palette categories, two bit-mask enums tied by Wrapper attributes to
 * native InequalityFlags types, and the inspector's event-handler delegate.
 */
using System;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.Runtime.Cpp;
using Autodesk.AutoCAD.Windows;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Colors;

namespace Autodesk.AutoCAD.Internal.PropertyInspector
{
    public enum PropertyCategoryId
    {
        /// <summary>
        /// Built-in categories use negative ids from -1 down to -25, which keeps them apart from
        /// positive ids such as Attributes.
        /// </summary>
        Nil = -1,
        Misc = -2,
        Font = -3,
        Position = -4,
        Appearance = -5,
        Behavior = -6,
        Data = -7,
        List = -8,
        Text = -9,
        Scale = -10,
        Dde = -11,
        General = -12,
        Mass = -13,
        Pattern = -14,
        DataPoints = -15,
        Mesh = -16,
        ImageAdjust = -17,
        ControlPoints = -18,
        PrimaryUnits = -19,
        AltUnits = -20,
        Fit = -21,
        LinesArrows = -22,
        Tolerances = -23,
        Table = -24,
        Geometry = -25,
        /// <summary>
        /// 4000 - 1059 evaluates to 2941 at compile time, a positive id.
        /// </summary>
        Attributes = (4000 - 1059) // This is user category id for attributes
    }

    [Flags]
    [Wrapper("CPropertyCollectable::InequalityFlags")]
    public enum PropertyInequalityFlags
    {
        Name = 0x00000001,
        PropertyControl = 0x00000002,
        IntegralHeight = 0x00000004,
        FullView = 0x00000008,
        TextColor = 0x00000010,
        Weight = 0x00000020,
        Parent = 0x00000040,
        Enum = 0x00000080,
        Type = 0x00000100,
        Disabled = 0x00000200,
        Ellipses = 0x00000400,
        ClsidPropPage = 0x00000800,
        Visible = 0x00001000
    }

    [Flags]
    [Wrapper("CCategoryCollectable::InequalityFlags")]
    public enum CategoryInequalityFlags
    {
        Name = 0x00000001,
        Description = 0x00000002,
        CategoryCommandButtons = 0x00000004,
        CategoryId = 0x00000008,
        Weight = 0x00000010,
        Parent = 0x00000020,
        Visible = 0x00000040
    }

    public delegate void PropertyInspectorEventHandler(object sender, PropertyInspectorEventArgs e);
}
