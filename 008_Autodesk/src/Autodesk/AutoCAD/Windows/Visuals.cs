/*
 * Supplies managed wrappers for host user-interface pieces and a custom URI scheme for reading
 * module resources. Visuals exposes the application icon. The dialog classes keep their settings
 * and results in fields, and the file dialogs turn null text arguments into empty strings.
 * RegisterResPrefix registers ResWebRequestFactory under the res scheme, after which
 * WebRequest.Create hands such URIs to ResWebRequest. That class splits the path into module, type
 * and id and builds the ResWebResponse that GetResponse returns.
 */
namespace Autodesk.AutoCAD.Windows
{
    using System;
    using System.Windows;
    using System.Windows.Controls;

    using System.Drawing;
    using System.Resources;
    using System.Net;
    using System.Diagnostics.CodeAnalysis;

    // Visuals.cs

    public sealed class Visuals
    {
        /// <summary>
        /// The private constructor leaves only the static members usable.
        /// </summary>
        private Visuals()
        {
        }

        public unsafe static Icon ApplicationIcon
        {
            get
            {
                // Each read asks the host for its icon handle and wraps it in a new Icon;
                // Icon.FromHandle does not take ownership, so disposing the wrapper leaves the
                // host's icon in place.
                HICON__* pIcon = Module1.AcUiGetAppIcon(0, false);


                Icon icon1 = null;
                IntPtr hIcon = new IntPtr(pIcon);
                icon1 = Icon.FromHandle(hIcon);
                return icon1;
            }
        }

    };
}

#region AcUi Classes

////////////////////////////////////////////////////
/// OpenFileDialog class
////////////////////////////////////////////////////
namespace Autodesk.AutoCAD.Windows
{
    using System;
    using System.Windows;
    using Autodesk.AutoCAD.Runtime;
    using Autodesk.AutoCAD.DatabaseServices;

    public sealed partial class OpenFileDialog
    {
        /// <summary>
        /// A null title, default name, extension or dialog name becomes "", so later reads never
        /// see null; the file list stays null until a selection fills it.
        /// </summary>
        public OpenFileDialog(string title, string defaultName, string extension,
            string dialogName, OpenFileDialogFlags flags)
        {
            m_title = (title != null) ? title : "";
            m_defaultName = (defaultName != null) ? defaultName : "";
            m_ext = (extension != null) ? extension : "";
            m_dialogName = (dialogName != null) ? dialogName : "";
            m_flags = flags;
            m_files = null;
        }

        public string[] GetFilenames()
        {
            return m_files;
        }

        /// <summary>
        /// Returns "" while no files are held and otherwise the first name, so with several files
        /// selected only one appears here; GetFilenames gives the whole array, or null.
        /// </summary>
        public string Filename
        {
            get
            {
                string[] files = m_files;
                return ((files == null) ? "" : files[0]);
            }
        }

        private string[] m_files;
        private string m_title;
        private string m_defaultName;
        private string m_ext;
        private string m_dialogName;
        private OpenFileDialogFlags m_flags;

        /// <summary>
        /// The bits combine; for example AllowAnyExtension | AllowMultiple gives 0x1004.
        /// </summary>
        [Flags]
        public enum OpenFileDialogFlags
        {
            AllowAnyExtension = 0x4,
            SearchPath = 0x8,
            DefaultIsFolder = 0x10,
            DoNotTransferRemoteFiles = 0x40,
            NoUrls = 0x80,
            ForceDefaultFolder = 0x100,
            NoFtpSites = 0x200,
            NoShellExtensions = 0x400,
            AllowFoldersOnly = 0x800,
            AllowMultiple = 0x1000
        }
    }

    /// <summary>
    /// OpenFileOrFolderDialog class
    /// ////////////////////////////////////////////////////
    /// </summary>
    public sealed partial class OpenFileOrFolderDialog
    {
        /// <summary>
        /// All state lives in the inner OpenFileDialog, which is built from the same arguments.
        /// </summary>
        public OpenFileOrFolderDialog(string title, string defaultName, string extension,
            string dialogName, OpenFileDialog.OpenFileDialogFlags flags)
        {
            m_pDialog = new OpenFileDialog(title, defaultName, extension, dialogName, flags);
        }

        public string FileOrFoldername
        {
            get
            {
                string name = m_pDialog.Filename;
                // Keeps this wrapper reachable until the inner dialog's name has been read.
                GC.KeepAlive(this);
                return name;
            }
        }

        private OpenFileDialog m_pDialog;
    }

    /// <summary>
    /// SaveFileDialog class
    /// ////////////////////////////////////////////////////
    /// </summary>
    public sealed partial class SaveFileDialog
    {
        /// <summary>
        /// As in the open dialog, null strings become "", and the result starts as "", so Filename
        /// is never null before a save.
        /// </summary>
        public SaveFileDialog(string title, string defaultName, string extension,
            string dialogName, SaveFileDialogFlags flags)
        {
            m_title = (title != null) ? title : "";
            m_defaultName = (defaultName != null) ? defaultName : "";
            m_ext = (extension != null) ? extension : "";
            m_dialogName = (dialogName != null) ? dialogName : "";
            m_flags = flags;
            m_file = "";
        }

        public string Filename
        {
            get
            {
                return m_file;
            }
        }

        private string m_file;
        private string m_title;
        private string m_defaultName;
        private string m_ext;
        private string m_dialogName;
        private SaveFileDialogFlags m_flags;

        [Flags]
        public enum SaveFileDialogFlags
        {
            AllowAnyExtension = 0x4,
            DefaultIsFolder = 0x10,
            DoNotWarnIfFileExist = 0x20,
            DoNotTransferRemoteFiles = 0x40,
            NoUrls = 0x80,
            ForceDefaultFolder = 0x100,
            NoFtpSites = 0x200,
            NoShellExtensions = 0x400
        }
    }

    /// <summary>
    /// ColorDialog class
    /// ////////////////////////////////////////////////////
    /// </summary>
    public sealed partial class ColorDialog
    {
        public ColorDialog()
        {
            m_bIncludeByBlockByLayer = true;
            // The color stays null until it is assigned.
            m_color = null;

            // All three tabs are shown by default, 0x1 | 0x2 | 0x4 = 0x7; SetDialogTabs replaces
            // this whole set rather than adding to it.
            m_tabs = (ColorTabs.ACITab |
                      ColorTabs.TrueColorTab |
                      ColorTabs.ColorBookTab);
        }

        public bool IncludeByBlockByLayer
        {
            get
            {
                return m_bIncludeByBlockByLayer;
            }
            set
            {
                m_bIncludeByBlockByLayer = value;
            }
        }

        public Autodesk.AutoCAD.Colors.Color Color
        {
            get
            {
                return m_color;
            }
            set
            {
                m_color = value;
            }
        }

        public void SetDialogTabs(ColorTabs value)
        {
            m_tabs = value;
        }

        private bool m_bIncludeByBlockByLayer;
        private Autodesk.AutoCAD.Colors.Color m_color;
        private ColorTabs m_tabs;

        [Flags]
        public enum ColorTabs
        {
            ACITab = 0x1,
            TrueColorTab = 0x2,
            ColorBookTab = 0x4
        }
    }

    /// <summary>
    /// LinetypeDialog class
    /// ////////////////////////////////////////////////////
    /// </summary>
    public sealed partial class LinetypeDialog
    {
        public LinetypeDialog()
        {
            // The linetype starts as ObjectId.Null, while the field initializer turns the ByBlock
            // and ByLayer entries on by default.
            m_linetype = ObjectId.Null;
        }

        public bool IncludeByBlockByLayer
        {
            get
            {
                return m_bIncludeByBlockByLayer;
            }
            set
            {
                m_bIncludeByBlockByLayer = value;
            }
        }

        public ObjectId Linetype
        {
            get
            {
                return m_linetype;
            }
            set
            {
                m_linetype = value;
            }
        }

        private ObjectId m_linetype;
        private bool m_bIncludeByBlockByLayer = true;
    }

    /// <summary>
    /// LineWeightDialog class
    /// ////////////////////////////////////////////////////
    /// </summary>
    public sealed partial class LineWeightDialog
    {
        public LineWeightDialog()
        {
        }

        public bool IncludeByBlockByLayer
        {
            get
            {
                return m_bIncludeByBlockByLayer;
            }
            set
            {
                m_bIncludeByBlockByLayer = value;
            }
        }

        public Autodesk.AutoCAD.DatabaseServices.LineWeight LineWeight
        {
            get
            {
                return m_lineWeight;
            }
            set
            {
                m_lineWeight = value;
            }
        }

        private bool m_bIncludeByBlockByLayer = true;
        /// <summary>
        /// Starts at ByLineWeightDefault, with the ByBlock and ByLayer entries included.
        /// </summary>
        private Autodesk.AutoCAD.DatabaseServices.LineWeight m_lineWeight =
            Autodesk.AutoCAD.DatabaseServices.LineWeight.ByLineWeightDefault;
    }

    /// <summary>
    /// PlotStyleDialog class
    /// ////////////////////////////////////////////////////
    /// </summary>
    public sealed partial class PlotStyleDialog
    {
        public PlotStyleDialog()
        {

        }

        public bool IncludeByBlockByLayer
        {
            get
            {
                return m_bIncludeByBlockByLayer;
            }
            set
            {
                m_bIncludeByBlockByLayer = value;
            }
        }

        public string PlotStyle
        {
            get
            {
                return m_plotstyle;
            }
            set
            {
                m_plotstyle = value;
            }
        }

        /// <summary>
        /// Stays null until a plot style is assigned.
        /// </summary>
        private string m_plotstyle;
        private bool m_bIncludeByBlockByLayer = true;
    }

    /// <summary>
    /// LayerTransparencyDialog class
    /// ////////////////////////////////////////////////////
    /// </summary>
    public sealed partial class LayerTransparencyDialog
    {
        public LayerTransparencyDialog()
        {
        }

        public uint Percent
        {
            get
            {
                return m_percent;
            }
            set
            {
                m_percent = value;
            }
        }

        /// <summary>
        /// Starts at 0; the setter stores any uint without clamping it to a percentage range.
        /// </summary>
        private uint m_percent;
    }
}
#endregion AcUi Classes

namespace Autodesk.AutoCAD.Windows
{
    using System;
    using System.Net;

    using Autodesk.AutoCAD.DatabaseServices;

    /// <summary>
    /// Holds only the module path, resource type and id parsed from a res URI.
    /// </summary>
    class ResWebResponse : WebResponse
    {
        private string m_Module;
        private string m_type;
        private string m_id;

        public ResWebResponse(
          string dll,
          string type,
          string id
        )
        {
            bool ok = false;

            try
            {
                m_Module = dll;
                // The type gets a '#' in front, so a type of "2" is stored as "#2".
                m_type = "#" + type;
                m_id = id;
                ok = true;
            }
            finally
            {
                // If an assignment throws, the half-built response is disposed before the
                // exception propagates.
                if (!ok)
                {
                    Dispose(true);
                }
            }
        }
    }

    class ResWebRequest : WebRequest
    {
        public ResWebRequest(Uri uri)
        {
            // Relative URIs, and URIs whose scheme differs from Scheme by ordinal comparison, are
            // rejected with ArgumentException, which then surfaces from WebRequest.Create.
            if (!uri.IsAbsoluteUri)
            {
                throw new ArgumentException();
            }

            string scheme = uri.Scheme;
            if (String.CompareOrdinal(Scheme, scheme) != 0)
            {
                throw new ArgumentException();
            }

            // The path is unescaped, environment variables such as %PRODNAME% are expanded, and
            // the result is split on '$' into exactly three parts: module, type and id. For
            // example, "/app.dll$2$100" gives the module "/app.dll", the type "2" and the id
            // "100"; a path that yields two or four pieces throws.
            string[] parts = Environment.ExpandEnvironmentVariables(Uri.UnescapeDataString(uri.AbsolutePath)).Split('$');
            if (parts.Length != 3)
            {
                throw new ArgumentException();
            }

            string type = parts[1];
            string dll = parts[0];
            string id = parts[2];

            // Slashes are trimmed from both ends of the module and the type, so "/app.dll" becomes
            // "app.dll"; the id is passed unchanged.
            m_response = new ResWebResponse(dll.Trim('/'), type.Trim('/'), id);

            GC.KeepAlive(this);
        }

        /// <summary>
        /// Must run before any res URI goes through WebRequest.Create. It also publishes the host
        /// program name as PRODNAME, so module paths can use %PRODNAME%.
        /// </summary>
        public static void RegisterResPrefix()
        {
            String prodname = HostApplicationServices.Current.Program;
            Environment.SetEnvironmentVariable("PRODNAME", prodname);
            WebRequest.RegisterPrefix(Scheme,
              new ResWebRequestFactory());
        }

        public static String Scheme
        {
            get
            {
                // Set lazily to "res" on the first read; nothing else here assigns it, so it
                // always reads "res".
                if (String.IsNullOrEmpty(msResScheme))
                {
                    msResScheme = @"res";
                }

                return msResScheme;
            }
        }

        /// <summary>
        /// Returns the response built in the constructor, the same object on each call; no I/O
        /// happens here.
        /// </summary>
        public override WebResponse GetResponse()
        {
            return m_response;
        }

        static String msResScheme;
        private ResWebResponse m_response;
    }

    class ResWebRequestFactory : IWebRequestCreate
    {
        /// <summary>
        /// Called by WebRequest.Create for URIs that match the registered scheme; parse errors
        /// thrown by the constructor pass through to the caller.
        /// </summary>
        public virtual WebRequest Create(Uri uri)
        {
            return new ResWebRequest(uri);
        }
    }
}
