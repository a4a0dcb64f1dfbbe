using System;
using System.Windows.Input;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.Windows;

namespace Autodesk.AutoCAD.Windows
{
    /// <summary>
    /// Runs what a ribbon or application menu item stands for, the item being the command's
    /// parameter: a command button sends its macro to the command line; a document of the
    /// application menu is made current when it is open, else it is opened.
    /// </summary>
    internal class RibbonCommandHandler : ICommand
    {
        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            RibbonCommandButton button = parameter as RibbonCommandButton;
            if (button != null)
            {
                if (!string.IsNullOrEmpty(button.Macro))
                    Autodesk.AutoCAD.Ribbon.RibbonUtil.SendStringToExecute(button.Macro, button, Autodesk.AutoCAD.Ribbon.SenderType.Ribbon);
                return;
            }

            DocumentItem item = parameter as DocumentItem;
            if (item == null || string.IsNullOrEmpty(item.FullName))
                return;
            foreach (Document doc in Application.DocumentManager)
            {
                if (string.Equals(doc.Name, item.FullName, StringComparison.OrdinalIgnoreCase))
                {
                    Application.DocumentManager.MdiActiveDocument = doc;
                    return;
                }
            }
            Application.DocumentManager.Open(item.FullName, false);
        }
    }
}
