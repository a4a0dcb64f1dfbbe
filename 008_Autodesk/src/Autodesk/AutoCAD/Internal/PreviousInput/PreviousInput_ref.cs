using System;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;

namespace Autodesk.AutoCAD.Internal.PreviousInput
{
    [Flags]
    public enum InputControlFlags
    {
        // Flags only!
        udNONE = 0x00000000,

        /// <summary>
        /// Bits mirror native input control flags, so values must match exactly.
        /// </summary>
        udBASE = 0x00000001,    // Sets origin for rubber-band.
        udORTHO = 0x00000002,    // Sets ortho for rubber-band.
        /// <summary>
        /// Shares 0x2 with udORTHO, so the two cannot be told apart once set.
        /// </summary>
        udWNOSORT = 0x00000002,
        udNULLOK = 0x00000004,    // Returns NULL if no point read.
        udKWORD = 0x00000008,    // Accepts keyword as input.
        udDRAG = 0x00000010,    // Enables drag mode.
        udSILENTETX = 0x00000020,    // Turns cancel prompt off.
        udCURSOR = 0x00000040,    // Cursor overrides other values.
        udMSG = 0x00000080,    // Name follows udints.
        udNOLAST = 0x00000100,    // No "pick first point" option.
        udNOLIM = 0x00000200,    // No "limits"check.
        udOTHER = 0x00000400,    // printf msg follows udints.
        udNOZERO = 0x00000800,    // Rejects zero values.
        udNONEG = 0x00001000,    // Rejects negative values.
        udENTITY = 0x00002000,    // Forces point to be on an entity.
        udGETZ = 0x00004000,
        udNORANGEMSG = 0x00008000,
        udNOPFILT = 0x00010000,    // No point filtering.
        udNOOSNAP = 0x00020000,    // No using intersnap when no ent.
        udFLATCUR = 0x00040000,
        udDISPLPT = 0x00080000,    // Show coordinates on screen.
        udMSGNUM = 0x00100000,
        udNOSMODE = 0x00200000,
        ud2DDIST = 0x00400000,
        udRESCAN = 0x00800000,    // If cmd already active after pause.
        udPOINTUP = 0x01000000,    // Notify me when the pointing device is lifted up.
        udANYBLANK = 0x02000000,    // Validate any blank line input.
        udFIRSTBLANK = 0x04000000,    // Validate the first blank line.
        udIGNOREETX = 0x08000000,    // Don't validate Ctrl-C or CANCEL.
        udPOINTOK = 0x10000000,
        udLABELOK = 0x20000000,
        udBKSL = 0x40000000,    // This is a backslash escape sequence.
        /// <summary>
        /// The top bit needs unchecked to fit in a signed int; the value is negative.
        /// </summary>
        udXCTL = unchecked((int)0x80000000) // Getpoint, enable xctl
    }

    public delegate void GetDistanceEventHandler(object sender, GetInputEventArgs e);

    public delegate void GetAngleEventHandler(object sender, GetInputEventArgs e);

    public delegate void GetInputEventHandler(object sender, GetInputEventArgs e);
    public delegate void InputStringEventHandler(object sender, InputStringEventArgs e);
    public delegate void SelectEventHandler(object sender, EventArgs e);
    public delegate void SelectOperationEventHandler(object sender, SelectOperationEventArgs e);

    /// <summary>
    /// Bit 0x400 and bits 0x200000 and 0x400000 are not used.
    /// </summary>
    [Flags]
    public enum InputModes
    {
        None = 0,
        Point = 1,
        Angle = 2,
        Distance = 4,
        Orientation = 8,
        Corner = 0x10,
        ScaleFactor = 0x20,
        String = 0x40,
        kword = 0x80,
        Integer = 0x100,
        Color = 0x200,
        Real = 0x800,
        EntSel = 0x1000,
        Nentsel = 0x2000,
        SSGet = 0x4000,
        Drag = 0x8000,
        Cmd = 0x10000,
        UnknownCmd = 0x20000,
        Vector = 0x40000,
        ScaleFactor2 = 0x80000,
        DynDimGetPoint = 0x100000,
        RawAngle = 0x800000,
        /// <summary>
        /// Union of every listed mode except None, giving 0xF87BFF.
        /// </summary>
        AllGetInput = 0xF87BFF
    }
}
