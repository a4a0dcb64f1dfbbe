using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Customization;
using Autodesk.AutoCAD.Internal.Windows;
using Autodesk.AutoCAD.Windows;
using Autodesk.AutoCAD.Windows.Data;
using Autodesk.Windows;
using CuiRibbonItem = Autodesk.AutoCAD.Customization.RibbonItem;
using CuiRibbonPanelSource = Autodesk.AutoCAD.Customization.RibbonPanelSource;
using CuiRibbonCommandButton = Autodesk.AutoCAD.Customization.RibbonCommandButton;
using CuiRibbonSeparator = Autodesk.AutoCAD.Customization.RibbonSeparator;
using RibbonItem = Autodesk.Windows.RibbonItem;
using RibbonPanelSource = Autodesk.Windows.RibbonPanelSource;
using RibbonCommandButton = Autodesk.Windows.RibbonCommandButton;

namespace Autodesk.AutoCAD.Ribbon
{
    /// <summary>
    /// The ribbon of one menu group, made from its customization file: its tabs (made once and
    /// kept), its tab and panel sources, and the ribbon items of its panels. Also the application
    /// menu's content and the rules of the contextual tabs.
    /// </summary>
    internal class RibbonContent
    {
        private readonly MenuGroupTypeEnum mMenuGroupType;
        private readonly string mMenuGroupName;
        private readonly string mFileName;
        private readonly Dictionary<string, RibbonMenuMacro> mMenuMacros;
        private RibbonRoot mRibbonRoot;
        private readonly Dictionary<string, RibbonTab> mTabs = new Dictionary<string, RibbonTab>();

        private static ContextualTabRuleEvaluator mContextualTabEvaluator;
        private static bool mbEvaluatorRead;
        private static MenuContent mZeroDocAppMenu;
        private static MenuContent mNonZeroDocAppMenu;
        // The command strings of each customization file's macros, by file (and its time) and macro id.
        private static readonly Dictionary<string, Dictionary<string, string>> mMacroCommands = new Dictionary<string, Dictionary<string, string>>(StringComparer.OrdinalIgnoreCase);

        internal RibbonContent(MenuGroupTypeEnum menuGroupType, string menuGroupName, string fileName, Dictionary<string, RibbonMenuMacro> menuMacros)
        {
            mMenuGroupType = menuGroupType;
            mMenuGroupName = menuGroupName;
            mFileName = fileName;
            mMenuMacros = menuMacros;
        }

        internal MenuGroupTypeEnum MenuGroupType => mMenuGroupType;
        internal string MenuGroupName => mMenuGroupName;
        internal string FileName => mFileName;
        internal Dictionary<string, RibbonMenuMacro> MenuMacros => mMenuMacros;

        internal void Initialize(RibbonRoot ribbonRoot)
        {
            mRibbonRoot = ribbonRoot;
            mTabs.Clear();
        }

        /// <summary>
        /// The tab of a tab source, with its id qualified by the menu group; the same tab object for
        /// every call. Null for an unknown id.
        /// </summary>
        internal RibbonTab GetTab(string rawTabId)
        {
            if (mTabs.TryGetValue(rawTabId, out RibbonTab tab))
                return tab;
            RibbonTabSource tabSource = GetTabElement(rawTabId);
            if (tabSource == null)
                return null;
            tab = new RibbonTab();
            tab.Id = Autodesk.AutoCAD.Customization.RibbonUtil.FormatId(mMenuGroupName, rawTabId);
            tab.Title = tabSource.Text;
            mTabs.Add(rawTabId, tab);
            return tab;
        }

        internal RibbonTabSource GetTabElement(string rawTabId)
        {
            return mRibbonRoot?.RibbonTabSources.FirstOrDefault(t => t.ElementID == rawTabId);
        }

        internal CuiRibbonPanelSource GetRibbonPanelElement(string panelId)
        {
            return mRibbonRoot?.RibbonPanelSources.FirstOrDefault(p => p.ElementID == panelId);
        }

        /// <summary>
        /// The first item of this menu group's panels whose id is uid, or null.
        /// </summary>
        internal CuiRibbonItem FindItem(string uid)
        {
            if (mRibbonRoot == null)
                return null;
            return mRibbonRoot.RibbonPanelSources.SelectMany(p => p.Items).SelectMany(r => r.Items).FirstOrDefault(i => i.ElementID == uid);
        }

        internal RibbonItem Resolve(CuiRibbonItem element)
        {
            return CreateRibbonItem(element, mMenuGroupName, mFileName, mMenuMacros);
        }

        /// <summary>
        /// The ribbon's panel source for a panel of the customization file: its title and its
        /// items, row after row.
        /// </summary>
        internal static RibbonPanelSource CreateRibbonPanelSource(CuiRibbonPanelSource element, string menuGroupName, string fileName, Dictionary<string, RibbonMenuMacro> menuMacros)
        {
            RibbonPanelSource panelSource = new RibbonPanelSource();
            panelSource.Id = Autodesk.AutoCAD.Customization.RibbonUtil.FormatId(menuGroupName, element.ElementID);
            panelSource.Title = element.Text;
            foreach (RibbonRow row in element.Items)
            {
                foreach (CuiRibbonItem item in row.Items)
                {
                    panelSource.Items.Add(CreateRibbonItem(item, menuGroupName, fileName, menuMacros));
                }
            }
            return panelSource;
        }

        /// <summary>
        /// A command button runs its macro's command string through RibbonCommandHandler.
        /// </summary>
        private static RibbonItem CreateRibbonItem(CuiRibbonItem element, string menuGroupName, string fileName, Dictionary<string, RibbonMenuMacro> menuMacros)
        {
            RibbonItem item;
            if (element is CuiRibbonCommandButton commandButton)
            {
                RibbonCommandButton button = new RibbonCommandButton();
                button.Macro = GetMacroCommand(fileName, menuGroupName, commandButton.MenuMacroID);
                button.CommandHandler = new RibbonCommandHandler();
                SetImages(button, menuMacros, commandButton.MenuMacroID);
                item = button;
            }
            else if (element is CuiRibbonSeparator)
            {
                item = new Autodesk.Windows.RibbonSeparator();
            }
            else
            {
                item = new RibbonItem();
            }
            item.Id = element.ElementID;
            item.Text = element.Text;
            return item;
        }

        /// <summary>
        /// Gives a button the image of its macro, when the menu group has that macro.
        /// </summary>
        internal static void SetImages(RibbonItem button, Dictionary<string, RibbonMenuMacro> menuMacros, string macroId)
        {
            RibbonMenuMacro macro;
            if (menuMacros != null && macroId != null && menuMacros.TryGetValue(macroId, out macro))
                button.Image = macro.SmallImage;
        }

        /// <summary>
        /// The command string of a macro of a customization file, or null when it has no such macro.
        /// </summary>
        internal static string GetMacroCommand(string fileName, string menuGroupName, string macroId)
        {
            if (string.IsNullOrEmpty(fileName) || string.IsNullOrEmpty(macroId))
                return null;
            // A file changed since it was read is read anew.
            string key = fileName + "|" + File.GetLastWriteTimeUtc(fileName).Ticks;
            if (!mMacroCommands.TryGetValue(key, out Dictionary<string, string> commands))
            {
                commands = new Dictionary<string, string>();
                CustomizationSection section = new CustomizationSection(fileName, menuGroupName, false, true, new string[] { "MenuGroup.cui" });
                foreach (MenuMacro macro in section.MenuGroup.MacroGroups.SelectMany(g => g.MenuMacros))
                {
                    commands[macro.ElementID] = macro.macro.Command;
                }
                mMacroCommands[key] = commands;
            }
            commands.TryGetValue(macroId, out string command);
            return command;
        }

        /// <summary>
        /// Decides which contextual tabs show. Its rules come from the file ContextualTabRules.xml
        /// beside this assembly (each a Rule element with the rule's properties as attributes and
        /// its selection types as a list); without that file there are no contextual tabs (null).
        /// </summary>
        internal static ContextualTabRuleEvaluator ContextualTabEvaluator
        {
            get
            {
                if (!mbEvaluatorRead)
                {
                    mbEvaluatorRead = true;
                    string fileName = Path.Combine(Path.GetDirectoryName(typeof(RibbonContent).Assembly.Location), "ContextualTabRules.xml");
                    if (File.Exists(fileName))
                    {
                        mContextualTabEvaluator = new ContextualTabRuleEvaluator();
                        foreach (XElement xml in XDocument.Load(fileName).Root.Elements("Rule"))
                        {
                            Rule rule = new Rule();
                            rule.Uid = (string)xml.Attribute("Uid");
                            rule.Theme = (string)xml.Attribute("Theme");
                            rule.Activate = (bool?)xml.Attribute("Activate") ?? false;
                            rule.Trigger = (Rule.TriggerCondition)Enum.Parse(typeof(Rule.TriggerCondition), (string)xml.Attribute("Trigger") ?? "None");
                            rule.SelectionTypes.AddRange(((string)xml.Attribute("SelectionTypes") ?? "").Split(new char[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries));
                            rule.SystemVariable = (string)xml.Attribute("SystemVariable");
                            rule.Value = (string)xml.Attribute("Value");
                            mContextualTabEvaluator.Rules.Add(rule);
                        }
                        mContextualTabEvaluator.SelectedTypes = SelectedTypes;
                        mContextualTabEvaluator.GetSystemVariable = Application.GetSystemVariable;
                    }
                }
                return mContextualTabEvaluator;
            }
        }

        // The DXF names of the selected objects.
        private static IEnumerable<string> SelectedTypes()
        {
            List<string> types = new List<string>();
            foreach (object item in Application.UIBindings.Collections.Selection)
            {
                if (item is IDataItem dataItem && dataItem.ObjectId.IsValid)
                    types.Add(dataItem.ObjectId.ObjectClass.DxfName);
            }
            return types;
        }

        /// <summary>
        /// The application menu while no drawing is open: new and open.
        /// </summary>
        internal static MenuContent ZeroDocAppMenu
        {
            get
            {
                if (mZeroDocAppMenu == null)
                {
                    mZeroDocAppMenu = new MenuContent();
                    AddMenuItem(mZeroDocAppMenu, "ID_AppMenuNew", "AppMenuNew", "^C^C_new");
                    AddMenuItem(mZeroDocAppMenu, "ID_AppMenuOpen", "AppMenuOpen", "^C^C_open");
                }
                return mZeroDocAppMenu;
            }
        }

        /// <summary>
        /// The application menu while drawings are open: new, open, save, save as, plot, publish
        /// and close.
        /// </summary>
        internal static MenuContent NonZeroDocAppMenu
        {
            get
            {
                if (mNonZeroDocAppMenu == null)
                {
                    mNonZeroDocAppMenu = new MenuContent();
                    AddMenuItem(mNonZeroDocAppMenu, "ID_AppMenuNew", "AppMenuNew", "^C^C_new");
                    AddMenuItem(mNonZeroDocAppMenu, "ID_AppMenuOpen", "AppMenuOpen", "^C^C_open");
                    AddMenuItem(mNonZeroDocAppMenu, "ID_AppMenuSave", "AppMenuSave", "^C^C_qsave");
                    AddMenuItem(mNonZeroDocAppMenu, "ID_AppMenuSaveAs", "AppMenuSaveAs", "^C^C_saveas");
                    AddMenuItem(mNonZeroDocAppMenu, "ID_AppMenuPlot", "AppMenuPlot", "^C^C_plot");
                    AddMenuItem(mNonZeroDocAppMenu, "ID_AppMenuPublish", "AppMenuPublish", "^C^C_publish");
                    AddMenuItem(mNonZeroDocAppMenu, "ID_AppMenuClose", "AppMenuClose", "^C^C_close");
                }
                return mNonZeroDocAppMenu;
            }
        }

        private static void AddMenuItem(MenuContent menu, string id, string textId, string macro)
        {
            RibbonCommandButton button = new RibbonCommandButton();
            button.Id = id;
            button.Text = ResxResource.GetString(textId);
            button.Macro = macro;
            menu.Items.Add(button);
        }
    }
}
