using Autodesk.Windows;

namespace Autodesk.AutoCAD.Ribbon
{
    public partial class RibbonPaletteSet
    {
        /// <summary>
        /// Stores the ribbon's state in the current workspace and in the profile's storage, as when
        /// the palette set is saved.
        /// </summary>
        public void SaveRibbonState()
        {
            RibbonPaletteSet_Save(this, null);
        }

        /// <summary>
        /// Gives the command buttons of the loaded tabs their macros' images again, for example after
        /// the images of the theme changed.
        /// </summary>
        public void UpdateCommandButtonImages()
        {
            foreach (RibbonTab tab in RibbonControl.Tabs)
            {
                string menuGroupName, rawTabId;
                Autodesk.AutoCAD.Customization.RibbonUtil.SplitId(tab.Id, out menuGroupName, out rawTabId);
                RibbonContent content;
                if (!RibbonContents.TryGetValue(menuGroupName, out content))
                    continue;
                foreach (RibbonPanel panel in tab.Panels)
                {
                    if (panel.Source == null)
                        continue;
                    foreach (Autodesk.Windows.RibbonItem item in panel.Source.Items)
                    {
                        RibbonCommandButton button = item as RibbonCommandButton;
                        Autodesk.AutoCAD.Customization.RibbonCommandButton element = content.FindItem(item.Id) as Autodesk.AutoCAD.Customization.RibbonCommandButton;
                        if (button != null && element != null)
                            RibbonContent.SetImages(button, content.MenuMacros, element.MenuMacroID);
                    }
                }
            }
        }
    }
}
