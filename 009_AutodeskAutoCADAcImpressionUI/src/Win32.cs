using System;

namespace Autodesk.AutoCAD.AcImpressionUI
{
    /// <summary>
    /// The system's library, window and GDI functions that this plug-in calls, answered by the
    /// host's system (StandIn.WinApi).
    /// </summary>
    internal static class Win32
    {
        public static IntPtr LoadLibrary(string fileName)
        {
            return StandIn.WinApi.LoadLibrary(fileName);
        }

        public static IntPtr GetProcAddress(IntPtr module, string procName)
        {
            return StandIn.WinApi.GetProcAddress(module, procName);
        }

        public static bool FreeLibrary(IntPtr module)
        {
            return StandIn.WinApi.FreeLibrary(module);
        }

        public static bool DeleteObject(IntPtr handle)
        {
            return StandIn.WinApi.DeleteObject(handle);
        }

        public static IntPtr SetActiveWindow(IntPtr window)
        {
            return StandIn.WinApi.SetActiveWindow(window);
        }
    }
}
