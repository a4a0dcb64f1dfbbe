/*
 * Wraps a native true-color combo box. imp() reinterprets the base control pointer, and
 * GetCurrentItemColor has native code write the selected color into the unmanaged object of a new
 * managed Color.
 */
using System;
using System.Windows.Forms.Design;
using System.Security.Permissions;

namespace Autodesk.AutoCAD.Internal
{
    public sealed class TrueColorPicker: ComboBoxWrapper
    {
        unsafe private CAcUiTrueColorComboBoxEx* imp()
        {
            return (CAcUiTrueColorComboBoxEx*)m_pCtrl;
        }

        unsafe public Autodesk.AutoCAD.Colors.Color GetCurrentItemColor()
        {
            Autodesk.AutoCAD.Colors.Color rColor = new Autodesk.AutoCAD.Colors.Color();
            // The pointer targets rColor's own unmanaged storage, so native code fills in the
            // returned object directly.
            AcCmColor* pCol = (AcCmColor*)rColor.UnmanagedObject.ToPointer();

            Module1.getCurrentItemColor(imp(), pCol);

            GC.KeepAlive(this);
            return rColor;
        }
    }

}
