using System;
using Autodesk.AutoCAD.Windows.Data;

namespace Autodesk.AutoCAD.ApplicationServices
{
    public sealed partial class Application
    {
        private static DataBindings s_uiBindings;

        /// <summary>
        /// The data that the ribbon and palettes bind to, made on first use; Module1.OnIdleHandler
        /// notifies it whenever the program falls idle.
        /// </summary>
        public static DataBindings UIBindings
        {
            get { return s_uiBindings ?? (s_uiBindings = new DataBindings()); }
        }
    }

    public partial class InplaceTextEditorSettings
    {
        /// <summary>
        /// New settings, owned by this wrapper: no flags, the default entity type.
        /// </summary>
        public unsafe InplaceTextEditorSettings()
            : base(new IntPtr(InplaceTextEditorSettings_create()), true)
        {
        }
    }
}
