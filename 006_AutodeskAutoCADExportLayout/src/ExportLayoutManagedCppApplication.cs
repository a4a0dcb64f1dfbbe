/*
 * Links the extension to AutoCAD's load cycle. Initialize and Terminate, which AutoCAD calls on
 * load and unload, forward to Module1's native setup and teardown.
 */
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.ExportLayout
{
    public class ExportLayoutManagedCppApplication : IExtensionApplication
    {
        #region IExtesionApplication Members

        public virtual void Initialize()
        {
            Module1.InitializeApplication();
        }

        public virtual void Terminate()
        {
            Module1.UninitializeApplication();
        }

        #endregion
    }
}
