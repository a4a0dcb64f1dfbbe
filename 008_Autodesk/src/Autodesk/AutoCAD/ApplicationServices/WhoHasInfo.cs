/*
 * Holds whether a file is locked plus the user name, computer name and open time as strings,
 * exposed read-only; its internal fields can only be filled by code in the same assembly.
 */
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.ApplicationServices
{
    public struct WhoHasInfo
    {
        internal bool m_isFileLocked;
        internal string m_userName;
        internal string m_computerName;
        internal string m_openTime;

        public bool IsFileLocked
        {
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            get { return m_isFileLocked; }
        }
        public string UserName => m_userName;
        public string ComputerName => m_computerName;
        public string OpenTime => m_openTime;
    }
}
