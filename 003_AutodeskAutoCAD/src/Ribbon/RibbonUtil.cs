using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml.Linq;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Customization;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Internal.Windows;
using Autodesk.Windows;

namespace Autodesk.AutoCAD.Ribbon
{
    /// <summary>
    /// Where a command sent to the command line comes from.
    /// </summary>
    public enum SenderType
    {
        Ribbon,
        ApplicationMenu,
        QuickAccessToolbar
    }

    /// <summary>
    /// Conversions between the customization file's ribbon settings and the ribbon's, the stored
    /// ribbon state, and the sending of command macros to the command line.
    /// </summary>
    public static class RibbonUtil
    {
        public static RibbonAutoHideMode ConvertRibbonAutoHideMode(RibbonAutoHide mode)
        {
            switch (mode)
            {
                case RibbonAutoHide.AutoHideTab: return RibbonAutoHideMode.AutoHideTab;
                case RibbonAutoHide.AutoHidePanel: return RibbonAutoHideMode.AutoHidePanel;
                default: return RibbonAutoHideMode.None;
            }
        }

        public static RibbonAutoHide ConvertRibbonAutoHideMode(RibbonAutoHideMode mode)
        {
            switch (mode)
            {
                case RibbonAutoHideMode.AutoHideTab: return RibbonAutoHide.AutoHideTab;
                case RibbonAutoHideMode.AutoHidePanel: return RibbonAutoHide.AutoHidePanel;
                default: return RibbonAutoHide.None;
            }
        }

        public static RibbonLockModes ConvertRibbonLockModes(RibbonLock lockMode)
        {
            RibbonLockModes modes = RibbonLockModes.None;
            if ((lockMode & RibbonLock.LockPosition) != 0)
                modes |= RibbonLockModes.LockPostion;
            if ((lockMode & RibbonLock.LockTabs) != 0)
                modes |= RibbonLockModes.LockTabs;
            return modes;
        }

        public static RibbonLock ConvertRibbonLockModes(RibbonLockModes modes)
        {
            RibbonLock lockMode = RibbonLock.None;
            if ((modes & RibbonLockModes.LockPostion) != 0)
                lockMode |= RibbonLock.LockPosition;
            if ((modes & RibbonLockModes.LockTabs) != 0)
                lockMode |= RibbonLock.LockTabs;
            return lockMode;
        }

        public static RibbonResizeStyles ConvertRibbonPanelResizeStyle(PanelResizeStyle style)
        {
            switch (style)
            {
                case PanelResizeStyle.NeverChangeImageSize: return RibbonResizeStyles.NoChangeImageSize;
                case PanelResizeStyle.NeverHideText: return RibbonResizeStyles.NoHideText;
                case PanelResizeStyle.NeverCollapse: return RibbonResizeStyles.NoCollapse;
                default: return RibbonResizeStyles.None;
            }
        }

        /// <summary>
        /// The ribbon state last stored in the profile's storage file, or null when none was stored.
        /// </summary>
        public static WSRibbonRoot ReadRibbonWorkspaceData()
        {
            string fileName = RibbonData.GetProfileStorageFilename();
            if (string.IsNullOrEmpty(fileName) || !File.Exists(fileName))
                return null;
            try
            {
                XElement xml = XDocument.Load(fileName).Root.Element("WSRibbonRoot");
                return xml == null ? null : (WSRibbonRoot)ReadElement(xml, typeof(WSRibbonRoot));
            }
            catch (System.Xml.XmlException)
            {
                return null;
            }
        }

        /// <summary>
        /// Stores the ribbon state in the profile's storage file, in place of the one stored before.
        /// </summary>
        public static void WriteRibbonWorkspaceData(WSRibbonRoot ribbonRoot)
        {
            string fileName = RibbonData.GetProfileStorageFilename();
            if (ribbonRoot == null || string.IsNullOrEmpty(fileName))
                return;
            XDocument document = File.Exists(fileName) ? XDocument.Load(fileName) : new XDocument(new XElement("ProfileStorage"));
            document.Root.Element("WSRibbonRoot")?.Remove();
            document.Root.Add(WriteElement(ribbonRoot));
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(fileName)));
            document.Save(fileName);
        }

        // An element is written with its simple properties as attributes and the items of its lists
        // as child elements.
        private static XElement WriteElement(object element)
        {
            XElement xml = new XElement(element.GetType().Name);
            foreach (PropertyInfo property in element.GetType().GetProperties())
            {
                object value = property.GetValue(element);
                if (value is IList list && !(value is Array))
                {
                    foreach (object item in list)
                        xml.Add(WriteElement(item));
                }
                else if (value != null && property.CanWrite)
                {
                    xml.SetAttributeValue(property.Name, Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture));
                }
            }
            return xml;
        }

        private static object ReadElement(XElement xml, Type type)
        {
            object element = Activator.CreateInstance(type);
            foreach (XAttribute attribute in xml.Attributes())
            {
                PropertyInfo property = type.GetProperty(attribute.Name.LocalName);
                if (property == null || !property.CanWrite)
                    continue;
                Type t = property.PropertyType;
                property.SetValue(element, t.IsEnum ? Enum.Parse(t, attribute.Value) : Convert.ChangeType(attribute.Value, t, System.Globalization.CultureInfo.InvariantCulture));
            }
            foreach (XElement child in xml.Elements())
            {
                foreach (PropertyInfo property in type.GetProperties())
                {
                    Type t = property.PropertyType;
                    if (t.IsGenericType && typeof(IList).IsAssignableFrom(t) && t.GetGenericArguments()[0].Name == child.Name.LocalName)
                    {
                        ((IList)property.GetValue(element)).Add(ReadElement(child, t.GetGenericArguments()[0]));
                        break;
                    }
                }
            }
            return element;
        }

        /// <summary>
        /// A WPF picture of a bitmap (null for none), as the ribbon framework makes it.
        /// </summary>
        public static System.Windows.Media.Imaging.BitmapSource CreateBitmapSourceFromBitmap(System.Drawing.Bitmap bitmap)
        {
            return Autodesk.Internal.Windows.RibbonUtil.CreateBitmapSourceFromBitmap(bitmap);
        }

        /// <summary>
        /// Sends a command macro, as a ribbon item holds it, to the active document.
        /// </summary>
        public static void SendStringToExecute(string command, object source, SenderType sender)
        {
            SendStringToExecute(command, true, false, false, true, source, sender, true);
        }

        /// <summary>
        /// Sends a command string to the active document's command line, where it runs as if typed.
        /// With expandMacro, the codes of a command macro are turned into what they type: ^C into
        /// a cancel, ';' into an Enter; ^R (echo on or off) types nothing. Without keepSelection the
        /// objects picked before the command are let go first.
        /// </summary>
        public static void SendStringToExecute(string command, bool activate, bool wrapUpInactiveDoc, bool echoCommand, bool expandMacro, object source, SenderType sender, bool keepSelection)
        {
            Document doc = Application.DocumentManager.MdiActiveDocument;
            if (doc == null || string.IsNullOrEmpty(command))
                return;
            if (expandMacro)
                command = ExpandMacro(command);
            if (!keepSelection && doc.Editor != null)
                doc.Editor.SetImpliedSelection(new ObjectId[0]);
            doc.SendStringToExecute(command, activate, wrapUpInactiveDoc, echoCommand);
        }

        /// <summary>
        /// What a command macro types: for example "^C^C_-hatchedit;_an;_Y;" types two cancels, then
        /// "_-hatchedit", "_an" and "_Y", each ended with an Enter.
        /// </summary>
        public static string ExpandMacro(string macro)
        {
            StringBuilder text = new StringBuilder(macro.Length);
            for (int i = 0; i < macro.Length; i++)
            {
                char c = macro[i];
                if (c == '^' && i + 1 < macro.Length && (char.ToUpperInvariant(macro[i + 1]) == 'C' || char.ToUpperInvariant(macro[i + 1]) == 'R'))
                {
                    if (char.ToUpperInvariant(macro[++i]) == 'C')
                        text.Append('\u0003');
                }
                else
                {
                    text.Append(c == ';' ? '\n' : c);
                }
            }
            return text.ToString();
        }
    }
}
