// Stand-in for the host's customization (CUI) file library (namespace
// Autodesk.AutoCAD.Customization): a customization file and its menu group, command macros, ribbon
// tabs, panels and items, tab selectors and workspaces; the package a file is; ribbon ids; the
// rules that show contextual tabs.
// A customization file is, in the stand-in's own plain XML form, a package of named parts:
//   <CustomizationPackage>
//     <Part Name="Header.cui" Modified="2024-05-01T10:00:00">
//       <Header MenuGroup="ACAD"><PartialCuiFile>custom.cuix</PartialCuiFile></Header></Part>
//     <Part Name="MenuGroup.cui">
//       <MacroGroup Name="ACAD"><MenuMacro ElementID="ID_Line"><Macro Name="Line" Command="^C^C_line"
//         HelpString="…" SmallImage="line16.png" LargeImage="line32.png"/></MenuMacro></MacroGroup></Part>
//     <Part Name="RibbonRoot.cui"><RibbonRoot>
//       <RibbonPanelSource ElementID="ID_PanelDraw" Text="Draw"><RibbonRow>
//         <RibbonCommandButton ElementID="RCB_Line" Text="Line" MenuMacroID="ID_Line"/></RibbonRow></RibbonPanelSource>
//       <RibbonTabSource ElementID="ID_TabHome" Text="Home"><RibbonPanelSourceReference PanelId="ID_PanelDraw"/></RibbonTabSource>
//       <RibbonTabSelector Rule="HatchRule" Tabs="ID_TabHatch"/></RibbonRoot></Part>
//     <Part Name="WorkspaceRoot.cui"><Workspace Name="Drafting"><WSRibbonRoot>
//       <WSRibbonTabSourceReference MenuGroup="ACAD" TabId="ID_TabHome" Show="true" IsActive="true">
//         <WSRibbonPanelSourceReference PanelId="ID_PanelDraw" Show="true"/></WSRibbonTabSourceReference>
//       </WSRibbonRoot></Workspace></Part>
//     <Part Name="images\line16.png" Encoding="base64">…</Part>
//   </CustomizationPackage>
// An element is the class of its name; its attributes are the element's properties, its child
// elements the items of its lists (or a property of their class).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml.Linq;

namespace Autodesk.AutoCAD.Customization
{
    /// <summary>An element of a customization file.</summary>
    public abstract class CustomizationElement
    {
        public string ElementID { get; set; }
        public string Name { get; set; }

        /// <summary>An element read from its XML form.</summary>
        internal static object Read(XElement xml, Type type)
        {
            object element = Activator.CreateInstance(type, true);
            foreach (XAttribute attribute in xml.Attributes())
            {
                PropertyInfo property = type.GetProperty(attribute.Name.LocalName);
                if (property != null && property.CanWrite)
                    property.SetValue(element, Parse(attribute.Value, property.PropertyType));
            }
            foreach (XElement child in xml.Elements())
            {
                Type childType = typeof(CustomizationElement).Assembly.GetType(typeof(CustomizationElement).Namespace + "." + child.Name.LocalName);
                if (childType == null)
                    continue;
                object item = Read(child, childType);
                foreach (PropertyInfo property in type.GetProperties())
                {
                    Type t = property.PropertyType;
                    if (t.IsGenericType && typeof(IList).IsAssignableFrom(t) && t.GetGenericArguments()[0].IsAssignableFrom(childType))
                    {
                        ((IList)property.GetValue(element)).Add(item);
                        break;
                    }
                    if (t == childType && property.CanWrite)
                    {
                        property.SetValue(element, item);
                        break;
                    }
                }
            }
            return element;
        }

        private static object Parse(string text, Type type)
        {
            if (type == typeof(string))
                return text;
            if (type == typeof(string[]))
                return text.Split(new[] { ' ', '\t', '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries);
            if (type.IsEnum)
                return Enum.Parse(type, text, true);
            return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }
    }

    /// <summary>A customization file: its menu group, partial files and workspaces.</summary>
    public class CustomizationSection
    {
        public CustomizationSection(string fileName) : this(fileName, null, true, false, null) { }

        /// <summary>Reads a customization file; with part names, only those parts (and the header) are read.</summary>
        public CustomizationSection(string fileName, string menuGroupName, bool loadPartialFiles, bool readOnly, string[] partNames)
        {
            CUIFileName = Path.GetFullPath(fileName);
            MenuGroupName = menuGroupName;
            MenuGroup = new MenuGroup();
            XElement root = XDocument.Load(CUIFileName).Root;
            foreach (XElement part in root.Elements("Part"))
            {
                string partName = (string)part.Attribute("Name");
                if (partNames != null && !partName.Equals("Header.cui", StringComparison.OrdinalIgnoreCase) && !partNames.Contains(partName, StringComparer.OrdinalIgnoreCase))
                    continue;
                foreach (XElement xml in part.Elements())
                {
                    if (xml.Name.LocalName == "Header")
                    {
                        MenuGroupName = (string)xml.Attribute("MenuGroup") ?? MenuGroupName;
                        foreach (XElement partial in xml.Elements("PartialCuiFile"))
                            PartialCuiFiles.Add(Path.GetFullPath(Path.Combine(Path.GetDirectoryName(CUIFileName), partial.Value.Trim())));
                        continue;
                    }
                    Type type = typeof(CustomizationSection).Assembly.GetType(typeof(CustomizationSection).Namespace + "." + xml.Name.LocalName);
                    object element = type == null ? null : CustomizationElement.Read(xml, type);
                    if (element is MacroGroup macroGroup)
                        MenuGroup.MacroGroups.Add(macroGroup);
                    else if (element is RibbonRoot ribbonRoot)
                        MenuGroup.RibbonRoot = ribbonRoot;
                    else if (element is Workspace workspace)
                        Workspaces.Add(workspace);
                }
            }
            MenuGroup.Name = MenuGroupName;
        }

        public string CUIFileName { get; }
        public string MenuGroupName { get; }
        public MenuGroup MenuGroup { get; }
        public List<string> PartialCuiFiles { get; } = new List<string>();
        public List<Workspace> Workspaces { get; } = new List<Workspace>();
    }

    public class MenuGroup : CustomizationElement
    {
        public List<MacroGroup> MacroGroups { get; } = new List<MacroGroup>();
        public RibbonRoot RibbonRoot { get; set; }
    }

    public class MacroGroup : CustomizationElement
    {
        public List<MenuMacro> MenuMacros { get; } = new List<MenuMacro>();
    }

    /// <summary>A command macro; its id is its ElementID.</summary>
    public class MenuMacro : CustomizationElement
    {
        public Macro macro { get; set; } = new Macro();
    }

    /// <summary>What a command macro runs and shows: its name, command string, help string and images.</summary>
    public class Macro
    {
        public string Name { get; set; }
        public string Command { get; set; }
        public string HelpString { get; set; }
        public string SmallImage { get; set; }
        public string LargeImage { get; set; }
    }

    /// <summary>The ribbon part of a menu group: tab sources, panel sources and contextual tab selectors.</summary>
    public class RibbonRoot : CustomizationElement
    {
        public List<RibbonTabSource> RibbonTabSources { get; } = new List<RibbonTabSource>();
        public List<RibbonPanelSource> RibbonPanelSources { get; } = new List<RibbonPanelSource>();
        public List<RibbonTabSelector> RibbonTabSelectors { get; } = new List<RibbonTabSelector>();
    }

    /// <summary>A tab: its title and the panels it references, in order.</summary>
    public class RibbonTabSource : CustomizationElement
    {
        public string Text { get; set; }
        public List<RibbonPanelSourceReference> Items { get; } = new List<RibbonPanelSourceReference>();
    }

    public enum PanelResizeStyle { None, NeverChangeImageSize, NeverHideText, NeverCollapse }

    public class RibbonPanelSourceReference : CustomizationElement
    {
        public string PanelId { get; set; }
        public PanelResizeStyle ResizeStyle { get; set; }
    }

    /// <summary>A panel: its title and rows of items.</summary>
    public class RibbonPanelSource : CustomizationElement
    {
        public string Text { get; set; }
        public List<RibbonRow> Items { get; } = new List<RibbonRow>();
    }

    public class RibbonRow : CustomizationElement
    {
        public List<RibbonItem> Items { get; } = new List<RibbonItem>();
    }

    public class RibbonItem : CustomizationElement
    {
        public string Text { get; set; }
    }

    /// <summary>A button that runs the command macro MenuMacroID names.</summary>
    public class RibbonCommandButton : RibbonItem
    {
        public string MenuMacroID { get; set; }
    }

    public class RibbonSeparator : RibbonItem { }

    /// <summary>Tabs shown while a contextual tab rule (named by its id) holds.</summary>
    public class RibbonTabSelector : CustomizationElement
    {
        public string Rule { get; set; }
        public string[] Tabs { get; set; }
    }

    public class Workspace : CustomizationElement
    {
        public WSRibbonRoot WorkspaceRibbonRoot { get; set; }
    }

    public enum RibbonAutoHide { None, AutoHideTab, AutoHidePanel }

    [Flags]
    public enum RibbonLock { None = 0, LockPosition = 1, LockTabs = 2 }

    /// <summary>A workspace's ribbon: its tabs in order and how the ribbon shows.</summary>
    public class WSRibbonRoot : CustomizationElement
    {
        public List<WSRibbonTabSourceReference> WorkspaceTabs { get; } = new List<WSRibbonTabSourceReference>();
        public bool ShowPanelTitleInHorizontalOrientation { get; set; } = true;
        public bool ShowPanelTitleInVerticalOrientation { get; set; } = true;
        public RibbonAutoHide AutoHideMode { get; set; }
        public RibbonLock LockMode { get; set; }
    }

    /// <summary>A tab of a workspace: its menu group and id, whether it shows or is active, its panels.</summary>
    public class WSRibbonTabSourceReference : CustomizationElement
    {
        public string MenuGroup { get; set; }
        public string TabId { get; set; }
        public bool Show { get; set; } = true;
        public bool IsActive { get; set; }
        public List<WSRibbonPanelSourceReference> Panels { get; } = new List<WSRibbonPanelSourceReference>();
    }

    public enum RibbonPanelOrient { ribpanel_orient_docked, ribpanel_orient_floating }

    public enum Orientation { Horizontal, Vertical }

    /// <summary>A panel of a workspace tab: shown or not, docked or floating (where, in which group), its resize order.</summary>
    public class WSRibbonPanelSourceReference : CustomizationElement
    {
        public string PanelId { get; set; }
        public bool Show { get; set; } = true;
        public RibbonPanelOrient Orientation { get; set; }
        public double XCoordinate { get; set; }
        public double YCoordinate { get; set; }
        public int FloatingGroup { get; set; }
        public int FloatingOrder { get; set; }
        public Orientation FloatingOrientation { get; set; }
        public int PanelResizeOrder { get; set; }
    }

    /// <summary>Ribbon ids qualified by their menu group: "GROUP.id".</summary>
    public static class RibbonUtil
    {
        public static string FormatId(string menuGroup, string id) => string.IsNullOrEmpty(menuGroup) ? id : menuGroup + "." + id;

        public static void SplitId(string id, out string menuGroup, out string rawId)
        {
            int dot = id?.IndexOf('.') ?? -1;
            menuGroup = dot < 0 ? "" : id.Substring(0, dot);
            rawId = dot < 0 ? id : id.Substring(dot + 1);
        }

        public static string ExtractId(string id)
        {
            SplitId(id, out _, out string rawId);
            return rawId;
        }
    }

    /// <summary>A customization file read as a package of named parts.</summary>
    public sealed class MenuPackage : IDisposable
    {
        private XElement m_root;

        public bool OpenPackageForRead(string fileName)
        {
            try
            {
                m_root = XDocument.Load(fileName).Root;
            }
            catch (Exception e) when (e is IOException || e is System.Xml.XmlException || e is UnauthorizedAccessException)
            {
                m_root = null;
            }
            return m_root?.Name.LocalName == "CustomizationPackage";
        }

        private XElement Part(string name) => m_root?.Elements("Part").FirstOrDefault(p => string.Equals((string)p.Attribute("Name"), name, StringComparison.OrdinalIgnoreCase));

        public bool HasPart(string name) => Part(name) != null;

        /// <summary>A part's bytes: decoded from base64, or its XML content as UTF-8 text.</summary>
        public Stream GetPartStreamForRead(string name)
        {
            XElement part = Part(name);
            if (part == null)
                return null;
            byte[] bytes = (string)part.Attribute("Encoding") == "base64" ? Convert.FromBase64String(part.Value)
                : Encoding.UTF8.GetBytes(part.HasElements ? string.Concat(part.Elements()) : part.Value);
            return new MemoryStream(bytes, false);
        }

        public bool TryGetPartModifiedDate(string name, out DateTime date)
        {
            date = default(DateTime);
            string modified = (string)Part(name)?.Attribute("Modified");
            return modified != null && DateTime.TryParse(modified, CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal, out date);
        }

        public void Dispose() => m_root = null;
    }

    /// <summary>
    /// A contextual tab rule: the tabs it shows while it holds. By its trigger it asks for an
    /// object of one of SelectionTypes (DXF names) in the selection, and for SystemVariable to have
    /// the value Value.
    /// </summary>
    public class Rule
    {
        [Flags]
        public enum TriggerCondition { None = 0, Selection = 1, SystemVariable = 2 }

        public string Uid { get; set; }
        public List<string> Tabs { get; } = new List<string>();
        public string Theme { get; set; }
        public bool Activate { get; set; }
        public TriggerCondition Trigger { get; set; }
        public List<string> SelectionTypes { get; } = new List<string>();
        public string SystemVariable { get; set; }
        public string Value { get; set; }
    }

    /// <summary>Decides which contextual tabs show: those of the rules that hold.</summary>
    public class ContextualTabRuleEvaluator
    {
        private readonly Dictionary<Rule, bool> m_holds = new Dictionary<Rule, bool>();

        public List<Rule> Rules { get; } = new List<Rule>();

        /// <summary>The DXF names of the selected objects.</summary>
        public Func<IEnumerable<string>> SelectedTypes { get; set; }

        /// <summary>A system variable's value.</summary>
        public Func<string, object> GetSystemVariable { get; set; }

        /// <summary>The tabs of every rule that holds, the rules of the given trigger tested again.</summary>
        public ICollection<string> Evaluate(Rule.TriggerCondition trigger)
        {
            HashSet<string> tabs = new HashSet<string>();
            foreach (Rule rule in Rules)
            {
                if ((rule.Trigger & trigger) != 0 || !m_holds.ContainsKey(rule))
                    m_holds[rule] = Holds(rule);
                if (m_holds[rule])
                    tabs.UnionWith(rule.Tabs);
            }
            return tabs;
        }

        private bool Holds(Rule rule)
        {
            if ((rule.Trigger & Rule.TriggerCondition.Selection) != 0)
            {
                IEnumerable<string> selected = SelectedTypes?.Invoke() ?? Enumerable.Empty<string>();
                if (!selected.Any(t => rule.SelectionTypes.Contains(t, StringComparer.OrdinalIgnoreCase)))
                    return false;
            }
            if ((rule.Trigger & Rule.TriggerCondition.SystemVariable) != 0)
            {
                object value = GetSystemVariable?.Invoke(rule.SystemVariable);
                if (!string.Equals(Convert.ToString(value, CultureInfo.InvariantCulture), rule.Value, StringComparison.OrdinalIgnoreCase))
                    return false;
            }
            return rule.Trigger != Rule.TriggerCondition.None;
        }
    }
}
