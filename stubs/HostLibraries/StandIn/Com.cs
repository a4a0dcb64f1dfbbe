// Stand-in for the system functions that part 009 calls: COM's (ole32.dll: the running-object table,
// bind contexts, creating objects, a class's TreatAs and ProgID entries under HKEY_CLASSES_ROOT, which
// Mono keeps in files) and a few of kernel32, user32 and gdi32 (loading a library and finding a
// function in it, activating a window, deleting a GDI object). There is no COM here: the registry
// answers, but no object of another program runs or can be made; and a native library of another
// program can't be loaded, so a licence check in one finds no licence.
using System;
using System.Runtime.InteropServices.ComTypes;
using System.Windows.Forms;
using Microsoft.Win32;

namespace StandIn
{
    public static class Com
    {
        public const int S_OK = 0, S_FALSE = 1;
        public const int E_NOTIMPL = unchecked((int)0x80004001), REGDB_E_CLASSNOTREG = unchecked((int)0x80040154);

        /// <summary>
        /// The running-object table is not there: its objects would be COM objects, which managed code
        /// can't stand in for (callers release them with Marshal.ReleaseComObject).
        /// </summary>
        public static int GetRunningObjectTable(int reserved, out IRunningObjectTable runningObjectTable)
        {
            runningObjectTable = null;
            return E_NOTIMPL;
        }

        public static int CreateBindCtx(int reserved, out IBindCtx bindCtx)
        {
            bindCtx = null;
            return E_NOTIMPL;
        }

        /// <summary>No server of another program can be started here.</summary>
        public static int CoCreateInstance(Guid classId, object outer, int context, Guid interfaceId, out object instance)
        {
            instance = null;
            return REGDB_E_CLASSNOTREG;
        }

        /// <summary>The class that a class is treated as (its TreatAs key); S_FALSE and the class itself when it has none.</summary>
        public static int CoGetTreatAsClass(ref Guid oldClassId, out Guid newClassId)
        {
            string treatAs = ClassValue(oldClassId, "TreatAs");
            newClassId = treatAs != null ? new Guid(treatAs) : oldClassId;
            return treatAs != null ? S_OK : S_FALSE;
        }

        public static int ProgIDFromCLSID(ref Guid classId, out string progId)
        {
            progId = ClassValue(classId, "ProgID");
            return progId != null ? S_OK : REGDB_E_CLASSNOTREG;
        }

        private static string ClassValue(Guid classId, string name)
        {
            using (RegistryKey key = Registry.ClassesRoot.OpenSubKey(@"CLSID\" + classId.ToString("B") + @"\" + name))
                return key?.GetValue(null) as string;
        }
    }

    public static class WinApi
    {
        /// <summary>A native library of another program does not load here (NULL).</summary>
        public static IntPtr LoadLibrary(string fileName) => IntPtr.Zero;

        public static IntPtr GetProcAddress(IntPtr module, string procName) => IntPtr.Zero;

        public static bool FreeLibrary(IntPtr module) => false;

        /// <summary>GDI objects are Mono's here; a handle is taken as deleted.</summary>
        public static bool DeleteObject(IntPtr handle) => handle != IntPtr.Zero;

        /// <summary>Activates the form of a window handle; returns the window that was active before.</summary>
        public static IntPtr SetActiveWindow(IntPtr window)
        {
            Form active = Form.ActiveForm;
            if (Control.FromHandle(window) is Form form && form.Visible)
                form.Activate();
            return active != null ? active.Handle : IntPtr.Zero;
        }
    }
}
