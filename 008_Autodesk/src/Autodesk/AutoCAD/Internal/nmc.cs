/*
 * Keeps one process-wide callback that takes a file path for recent documents, passes a flag that
 * turns recent-document tracking on or off through to native code, and holds a static assembly
 * reference that starts as null.
 */
using System.Reflection;
using System.Runtime.InteropServices;

namespace Autodesk.AutoCAD.Internal
{
    public class WebMobileRecentDocs
    {
        /// <summary>
        /// Stays null until something assigns it, and each assignment replaces the one before.
        /// </summary>
        private static WebMobileRecentDocsCallback m_openCallback;

        public static WebMobileRecentDocsCallback OpenCallback
        {
            get
            {
                return WebMobileRecentDocs.m_openCallback;
            }
            set
            {
                WebMobileRecentDocs.m_openCallback = value;
            }
        }

        public static void SupressRecentDocuments([MarshalAs(UnmanagedType.U1)] bool val)
        {
            // The flag goes straight to the native module, with no check or caching here.
            global::NativeModule.SuppressRecentDocuments(val);
        }
    }

    public class WebMobGlobals
    {
        public static Assembly _acwindows = null;
    }
}

namespace Autodesk.AutoCAD.Internal
{
    public delegate void WebMobileRecentDocsCallback(string filePath);
}
