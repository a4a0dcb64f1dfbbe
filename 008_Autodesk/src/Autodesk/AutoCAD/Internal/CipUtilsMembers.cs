using System.Runtime.InteropServices;

namespace Autodesk.AutoCAD.Internal
{
    /// <summary>
    /// Reports of usage to the customer involvement program; they are sent only while the program
    /// runs (IsOperational).
    /// </summary>
    public partial class CipUtils
    {
        [return: MarshalAs(UnmanagedType.U1)]
        public bool IsOperational()
        {
            return Module1.acedCipIsOperational();
        }

        /// <summary>
        /// Names what the next help launch came from ("Ribbon", "InfoCenter").
        /// </summary>
        public void SetUaLaunchType(string launchType)
        {
            if (IsOperational())
                Module1.acedCipSend("UaLaunchType", launchType);
        }

        public void WaypointReachedWithStringAtt(string waypoint, string state, string attribute, string value)
        {
            if (IsOperational())
                Module1.acedCipSend(waypoint, state + ":" + attribute + "=" + value);
        }

        public void LogIcQuery(string query, int paletteIndex)
        {
            if (IsOperational())
                Module1.acedCipSend("IcQuery", paletteIndex + ":" + query);
        }

        public void LogIcLaunch(object icType, string group, string category, string title, string url)
        {
            if (IsOperational())
                Module1.acedCipSend("IcLaunch", icType + ":" + group + ":" + category + ":" + title + ":" + url);
        }
    }
}
