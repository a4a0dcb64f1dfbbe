using System;
using System.Windows.Forms;
using System.Drawing;

using Autodesk.AutoCAD.Windows;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Colors;
using Autodesk.AutoCAD.Internal.Calculator;
using Autodesk.AutoCAD.EditorInput;
/// <summary>
/// Returns the entered property name and value through out parameters; SelectedVariable is read and
/// may be replaced.
/// </summary>
public delegate DialogResult ShowModalFunc(IntPtr hWndParent, string dialogName, uint helpTopic, out string BlockPropName, out string BlockPropValue, int iValueType, ref string SelectedVariable, Point pt);

public class CalcDialogCreator
{
    public CalcDialogCreator()
    {
    }
    /// <summary>
    /// Null until SetCreatorFunc is called; callers of GetCreatorFunc must handle a null result.
    /// </summary>
    private static ShowModalFunc m_showModal = null;

    //
    // Summary:
    //     Sets the function to be called for displaying a Moddal Dialog
    //
    // Parameters:
    //   showModal:
    //     Defines the function for creating and Showing Modal Dialog
    public static void SetCreatorFunc(ShowModalFunc showModal)
    {
        m_showModal = showModal;
    }

    //
    // Summary:
    //     Gets the function to be called for displaying a Moddal Dialog
    public static ShowModalFunc GetCreatorFunc()
    {
        return m_showModal;
    }

}
