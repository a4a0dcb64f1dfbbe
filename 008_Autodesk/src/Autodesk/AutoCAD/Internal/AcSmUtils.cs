using Autodesk.AutoCAD.Publishing;
using Autodesk.AutoCAD.Windows;
using System;
using System.Runtime.InteropServices;


namespace Autodesk.AutoCAD.Internal
{
    //! <summary SheetManager .NET Utility Class<summary>
    public static class AcSmUtils
    {
        public const String SheetSetExtension = ".dst";
        public static bool SheetSetCmdAllowed
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                // The native check is marshalled as a one-byte bool, so the U1 attribute must
                // match its return type.
                return Module1.isSheetSetCmdAllowed();
            }
        }

		// Only use this to ask whether it's a sheetset file. Not for locating sheetsets in the path.
		[return: MarshalAs(UnmanagedType.U1)]
        public static bool IsSheetSet(String path)
        {
            // GetExtension keeps the leading dot, so "a.DST" matches, while a path with no
            // extension yields an empty string and returns false.
            return SheetSetExtension.Equals(System.IO.Path.GetExtension(path), StringComparison.OrdinalIgnoreCase);
        }
    }

}
