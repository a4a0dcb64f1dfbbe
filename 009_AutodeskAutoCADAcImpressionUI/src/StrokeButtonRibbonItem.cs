/*
 * A large ribbon command button with text and an image that runs the export command through a
 * macro, and is registered with the command binding once configured.
 */
using Autodesk.Windows;
using System.Windows.Media.Imaging;
using System.Windows.Controls;
using Autodesk.AutoCAD.Ribbon;
using Autodesk.Internal.Windows;


namespace Autodesk.AutoCAD.AcImpressionUI
{
    public class StrokeButtonRibbonItem : RibbonCommandButton
    {
        /// <summary>
        /// Class constructor
        /// </summary>
        public StrokeButtonRibbonItem()
        {
            Initialize();
            CommandRibbonItemBinding.Binding.RibbonItem = this;
        }

        private void Initialize()
        {
            Size = RibbonItemSize.Large;
            Text = (string)Module.Resources["StrokeText"];
            ShowText = true;
            Orientation = Orientation.Vertical;
            ToolTip = GenerateToolTip("Impression");
            LargeImage = (BitmapImage)Module.Resources["Toolbar_Button_32"];
            ShowImage = true;
            // The two ^C prefixes cancel any command in progress before _ExportToImpression
            // starts; the leading underscore uses the English command name.
            Macro = "^C^C_ExportToImpression";
        }

        internal static RibbonToolTip GenerateToolTip(string helpTopic)
        {
            // Tooltip strings come from module resources, and the help topic passed in is handed
            // on to the shared tooltip builder.
            string szTitle = (string)Module.Resources["StrokeButtonTooTipContent"];
            string szDescripiton = (string)Module.Resources["StrokeButtonTooTipTitle"];

            RibbonToolTip rtip = AcadUtility.GenerateRibbonToolTip(szTitle, szDescripiton, helpTopic);
            return rtip;
        }
    }
}
