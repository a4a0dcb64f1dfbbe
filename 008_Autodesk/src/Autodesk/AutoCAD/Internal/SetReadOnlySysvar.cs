/*
 * Forwards a layer manager state to a native helper, narrowing the int argument to a 16-bit value.
 */
using System;
using System.Runtime.CompilerServices;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.Internal
{
    [Wrapper("")]
    public class SetReadOnlySysvar
    {
        public static void SetLayerManagerState(int eState) { Helpers.LayerManagerSetState((Int16)eState); }
    }
}
