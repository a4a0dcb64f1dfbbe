/*
 * Watches every assembly loaded into the current AppDomain and keeps one
 * `AutoCADApplicationHolder` per extension assembly in a static map. The order of use is
 * `Initialize`, then loads (each raises `OnAssemblyLoad` and goes to `ProcessAssembly`), then
 * `Terminate`. `Terminate` unhooks the event, disposes every holder and empties the map.
 * `ReregCmd` fans out to each holder so every extension redefines its commands.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Runtime.InteropServices;

namespace Autodesk.AutoCAD.ApplicationServices
{
    /// <summary>
    /// ExtensionLoader
    /// </summary>
    internal sealed partial class ExtensionLoader
    {
        /// <summary>
        /// Shared by all callers because it is static. It is filled during assembly processing and
        /// emptied only by `Terminate`.
        /// </summary>
        private static Dictionary<Assembly, AutoCADApplicationHolder> m_extensions = new Dictionary<Assembly, AutoCADApplicationHolder>();
        /// <summary>
        /// Private, so the type is used only through its static members.
        /// </summary>
        private ExtensionLoader()
        {
        }

        /// <summary>
        /// HasReferenceTo
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool HasReferenceTo(Assembly assembly, Assembly referencedAssembly)
        {
            // Only the simple name is compared, so version, culture and public key token do not
            // affect the result.
            String name = referencedAssembly.GetName().Name;

            AssemblyName[] RefAsblys = assembly.GetReferencedAssemblies();

            for (Int32 i = 0; i < RefAsblys.Length; i++)
            {
                // Case-insensitive, culture-invariant match: a reference named "Foo" matches an
                // assembly named "FOO". An assembly with no references returns false.
                if (String.Compare(RefAsblys[i].Name, name, true, CultureInfo.InvariantCulture) == 0)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// OnAssemblyLoad
        /// </summary>
        public static void OnAssemblyLoad(object sender, AssemblyLoadEventArgs e)
        {
            ExtensionLoader.ProcessAssembly(e.LoadedAssembly);
        }

        /// <summary>
        /// Initialize
        /// </summary>
        public static void Initialize()
        {
            // Only assemblies loaded after this call raise the event; assemblies already loaded
            // are not processed here.
            AppDomain.CurrentDomain.AssemblyLoad += (AssemblyLoadEventHandler) (OnAssemblyLoad);
        }

        /// <summary>
        /// Terminate
        /// </summary>
        public static void Terminate()
        {
            // Unhooked first, so no assembly loaded during teardown adds a new holder while the
            // map is being disposed and cleared.
            AppDomain.CurrentDomain.AssemblyLoad -= new AssemblyLoadEventHandler(OnAssemblyLoad);

            using (Dictionary<Assembly, AutoCADApplicationHolder>.ValueCollection.Enumerator extension_enum
                              = ExtensionLoader.m_extensions.Values.GetEnumerator())
            {

                if( extension_enum.MoveNext() )
                {
                    do
                    {
                        AutoCADApplicationHolder current = extension_enum.Current;

                        #region DISPOSE
                        if (current != null)
                        {
                            current.Dispose();
                        }
                        #endregion
                    }
                    while (extension_enum.MoveNext());
                }
            }

            // Cleared after every holder is disposed, so a later `Initialize` starts from an empty
            // map.
            ExtensionLoader.m_extensions.Clear();
        }

        /// <summary>
        /// Loads the extension specified by the fileName argument
        /// </summary>
        public static void Load(String fileName)
        {
            Runtime.ExtensionLoader.Load(fileName);
        }

        /// <summary>
        /// ReregCmd
        /// </summary>
        public static void ReregCmd()
        {
            // Each holder redefines its own command classes. Holders are visited in the map's
            // enumeration order, and there is no null check here, unlike in `Terminate`.
            using (Dictionary<Assembly, AutoCADApplicationHolder>.ValueCollection.Enumerator holder_enum = m_extensions.Values.GetEnumerator())
            {
                if(holder_enum.MoveNext())
                {
                    do
                    {
                        holder_enum.Current.ReregCmd();
                    }
                    while (holder_enum.MoveNext());
                }
            }
        }
    }
}
