using System.Globalization;
using System.Resources;

namespace Autodesk.AutoCAD.Windows
{
    /// <summary>
    /// The texts and templates of this assembly's resource file (ResxResource.resx), in the current
    /// user interface culture.
    /// </summary>
    internal static class ResxResource
    {
        private static ResourceManager mResourceManager;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (mResourceManager == null)
                {
                    mResourceManager = new ResourceManager("Autodesk.AutoCAD.Windows.ResxResource", typeof(ResxResource).Assembly);
                }
                return mResourceManager;
            }
        }

        /// <summary>
        /// Returns null for an id that the resource file does not have.
        /// </summary>
        internal static string GetString(string id)
        {
            return ResourceManager.GetString(id, CultureInfo.CurrentUICulture);
        }

        internal static object GetObject(string id)
        {
            return ResourceManager.GetObject(id, CultureInfo.CurrentUICulture);
        }
    }
}
