using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.Ribbon
{
    /// <summary>
    /// The program's ribbon: the palette set that holds it, made by the RIBBON command and closed
    /// by RIBBONCLOSE, which the ribbon itself sends.
    /// </summary>
    public static class RibbonServices
    {
        private static RibbonPaletteSet mRibbonPaletteSet;

        /// <summary>
        /// The ribbon's palette set, or null before the ribbon was first shown.
        /// </summary>
        public static RibbonPaletteSet RibbonPaletteSet
        {
            get { return mRibbonPaletteSet; }
        }

        /// <summary>
        /// Makes the ribbon palette set the first time and shows it.
        /// </summary>
        [CommandMethod("RIBBON", CommandFlags.Session)]
        public static void ShowRibbon()
        {
            if (mRibbonPaletteSet == null)
            {
                RibbonPaletteSet paletteSet = new RibbonPaletteSet();
                paletteSet.Initialize();
                mRibbonPaletteSet = paletteSet;
            }
            mRibbonPaletteSet.Visible = true;
        }

        [CommandMethod("RIBBONCLOSE", CommandFlags.Session)]
        public static void CloseRibbon()
        {
            if (mRibbonPaletteSet != null)
                mRibbonPaletteSet.Visible = false;
        }

        /// <summary>
        /// What the help asks the ribbon for when F1 is pressed over it: the id of the ribbon's
        /// active tab, or null without a ribbon.
        /// </summary>
        public static string GetRibbonDynamicHelpData()
        {
            if (mRibbonPaletteSet == null || mRibbonPaletteSet.RibbonControl == null || mRibbonPaletteSet.RibbonControl.ActiveTab == null)
                return null;
            return mRibbonPaletteSet.RibbonControl.ActiveTab.Id;
        }
    }
}
