namespace Autodesk.AutoCAD.AcImpressionUI
{
    using System.Runtime.CompilerServices;
    using System.Diagnostics;
    using System.Resources;
    using System.Globalization;
    using System.CodeDom.Compiler;
    using System.ComponentModel;

    [CompilerGenerated()]
    [GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [DebuggerNonUserCode()]
    internal class StringTable
    {
        private static ResourceManager resourceMan;
        private static CultureInfo resourceCulture;

        internal StringTable()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    ResourceManager temp = new ResourceManager("Autodesk.AutoCAD.AcImpressionUI.StringTable", typeof(StringTable).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        internal static System.Drawing.Bitmap Brown_Pencil
        {
            get
            {
                object obj = ResourceManager.GetObject("Brown_Pencil", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static string BrownPencil
        {
            get
            {
                return ResourceManager.GetString("BrownPencil", resourceCulture);
            }
        }

        internal static string DisplayOption
        {
            get
            {
                return ResourceManager.GetString("DisplayOption", resourceCulture);
            }
        }

        internal static string DisplayToolTipText
        {
            get
            {
                return ResourceManager.GetString("DisplayToolTipText", resourceCulture);
            }
        }

        internal static string ExtentsOption
        {
            get
            {
                return ResourceManager.GetString("ExtentsOption", resourceCulture);
            }
        }

        internal static string ExtentsToolTipText
        {
            get
            {
                return ResourceManager.GetString("ExtentsToolTipText", resourceCulture);
            }
        }

        internal static string HomeOption
        {
            get
            {
                return ResourceManager.GetString("HomeOption", resourceCulture);
            }
        }

        internal static string HomeToolTipText
        {
            get
            {
                return ResourceManager.GetString("HomeToolTipText", resourceCulture);
            }
        }

        internal static System.Drawing.Icon ImpressionIcon
        {
            get
            {
                object obj = ResourceManager.GetObject("ImpressionIcon", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }

        internal static System.Drawing.Bitmap Layout_Icon
        {
            get
            {
                object obj = ResourceManager.GetObject("Layout_Icon", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static string LayoutToolTipText
        {
            get
            {
                return ResourceManager.GetString("LayoutToolTipText", resourceCulture);
            }
        }

        internal static string NoneOption
        {
            get
            {
                return ResourceManager.GetString("NoneOption", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap Pen_Wiggle_Heavy
        {
            get
            {
                object obj = ResourceManager.GetObject("Pen_Wiggle_Heavy", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap Pen_Wiggle_Slight
        {
            get
            {
                object obj = ResourceManager.GetObject("Pen_Wiggle_Slight", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap Pencil_Hard
        {
            get
            {
                object obj = ResourceManager.GetObject("Pencil_Hard", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap Pencil_Soft
        {
            get
            {
                object obj = ResourceManager.GetObject("Pencil_Soft", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static string PencilHard
        {
            get
            {
                return ResourceManager.GetString("PencilHard", resourceCulture);
            }
        }

        internal static string PencilSoft
        {
            get
            {
                return ResourceManager.GetString("PencilSoft", resourceCulture);
            }
        }

        internal static string PenWiggleHeavy
        {
            get
            {
                return ResourceManager.GetString("PenWiggleHeavy", resourceCulture);
            }
        }

        internal static string PenWiggleSlight
        {
            get
            {
                return ResourceManager.GetString("PenWiggleSlight", resourceCulture);
            }
        }

        internal static string SelectWindowString1
        {
            get
            {
                return ResourceManager.GetString("SelectWindowString1", resourceCulture);
            }
        }

        internal static string SelectWindowString2
        {
            get
            {
                return ResourceManager.GetString("SelectWindowString2", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap Toolbar_Button_16
        {
            get
            {
                object obj = ResourceManager.GetObject("Toolbar_Button_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap Wiggle_Pencil
        {
            get
            {
                object obj = ResourceManager.GetObject("Wiggle_Pencil", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap Wiggle_Pencil_Heavy
        {
            get
            {
                object obj = ResourceManager.GetObject("Wiggle_Pencil_Heavy", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static string WigglePencil
        {
            get
            {
                return ResourceManager.GetString("WigglePencil", resourceCulture);
            }
        }

        internal static string WigglePencilHeavy
        {
            get
            {
                return ResourceManager.GetString("WigglePencilHeavy", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap Window_Button
        {
            get
            {
                object obj = ResourceManager.GetObject("Window_Button", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static string WindowOption
        {
            get
            {
                return ResourceManager.GetString("WindowOption", resourceCulture);
            }
        }

        internal static string WindowToolTipText
        {
            get
            {
                return ResourceManager.GetString("WindowToolTipText", resourceCulture);
            }
        }
    }
}
