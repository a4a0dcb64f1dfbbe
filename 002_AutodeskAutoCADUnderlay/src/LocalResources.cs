/*
 * Looks up localized strings by id through one shared resource manager, created on first use and
 * read with the current UI culture.
 */
using System.Globalization;
using System.Resources;

namespace Autodesk.AutoCAD.Underlay
{
    /// <summary>
    /// The underlay commands' texts, kept in LocalResources.resx.
    /// </summary>
    internal static class LocalResources
    {
        private static ResourceManager s_resources;

        internal static string GetString(string id)
        {
            if (s_resources == null)
                s_resources = new ResourceManager(typeof(LocalResources));
            // Returns null when no resource has that id.
            return s_resources.GetString(id, CultureInfo.CurrentUICulture);
        }
    }
}
