/*
 * Declares playback mode and playback action enumerations with explicit values, 0 to 3 and 0 to 4.
 * Because the numbers are fixed, reordering the members does not change them.
 */
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.Internal
{
    public partial class SMManager
    {
        public SMManager()
        {
        }

        public enum PlayMode
        {
            PlayView = 0,
            PlaySequnce = 1,
            PlayAll = 2,
            NoPlay=3
        }

        public enum PlayAction
        {
            PlayStart = 0,
            PlayEnd = 1,
            PlayPause = 2,
            PlayResume = 3,
            PlayNoAction = 4
        }
    }
}
