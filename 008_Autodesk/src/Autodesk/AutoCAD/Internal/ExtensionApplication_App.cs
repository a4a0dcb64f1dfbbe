namespace Autodesk.AutoCAD.Internal
{
    // ExtensionApplication_App.cs
    //
    // As the name implies, this is the default entry point for managed applications
    //

    using Autodesk.AutoCAD.Runtime;

    public class ExtensionApplication_App : IExtensionApplication
    {
        /// <summary>
        /// Entry hook run by the host when the extension loads; it starts the module's managed
        /// side.
        /// </summary>
        public virtual void Initialize()
        {
            Module1.ManagedInit();
        }

        /// <summary>
        /// Runs when the host unloads the extension and ends the module's managed side.
        /// </summary>
        public virtual void Terminate()
        {
            Module1.ManagedTerm();
        }
    }
}
