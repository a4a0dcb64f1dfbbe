/*
 * Maps viewport layouts to fixed integer codes; the values are set explicitly and out of
 * declaration order, so only the number identifies a layout.
 */
namespace Autodesk.AutoCAD.Internal
{
    using System;

    public enum ViewPortType
    {
        Active = 0,
        FourEqual = 10,
        FourLeft = 12,
        FourRight = 11,
        None = 14,
        Saved = 13,
        Single = 1,
        ThreeAbove = 6,
        ThreeBelow = 7,
        ThreeHorz = 9,
        ThreeLeft = 5,
        ThreeRight = 4,
        ThreeVert = 8,
        TwoHorz = 3,
        TwoVert = 2
    }
}
