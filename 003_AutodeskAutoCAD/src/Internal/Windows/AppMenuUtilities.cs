using System;
using System.Collections.Generic;
using System.Windows.Media;
using Microsoft.Win32;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.Windows;

namespace Autodesk.AutoCAD.Internal.Windows
{
    /// <summary>
    /// Helpers of the application menu: its settings' registry key, the items that other
    /// applications add to it, the recent document of a file and the pictures of file types.
    /// </summary>
    internal static class AppMenuUtilities
    {
        private static readonly Dictionary<int, ImageSource> mFileImages = new Dictionary<int, ImageSource>();

        /// <summary>
        /// The application menu's key of the current user, made when it is opened for writing; null
        /// when it is opened for reading and does not exist.
        /// </summary>
        internal static RegistryKey GetAppMenuKey(bool writable)
        {
            string keyName = HostApplicationServices.Current.UserRegistryProductRootKey + "\\ApplicationMenu";
            return writable ? Registry.CurrentUser.CreateSubKey(keyName) : Registry.CurrentUser.OpenSubKey(keyName, false);
        }

        /// <summary>
        /// Adds the items that applications put under the menu key's ThirdPartyItems: one subkey an
        /// item, with its Text and Macro values. An item already in the menu (by its id) is not
        /// added again.
        /// </summary>
        internal static void LoadThirdPartyMenuItems(RibbonItemCollection items, RegistryKey appMenuKey)
        {
            if (items == null || appMenuKey == null)
                return;
            using (RegistryKey thirdParty = appMenuKey.OpenSubKey("ThirdPartyItems", false))
            {
                if (thirdParty == null)
                    return;
                foreach (string name in thirdParty.GetSubKeyNames())
                {
                    using (RegistryKey itemKey = thirdParty.OpenSubKey(name, false))
                    {
                        string id = "ID_ThirdParty_" + name;
                        bool present = false;
                        foreach (RibbonItem item in items)
                            present |= item.Id == id;
                        if (present || itemKey == null)
                            continue;
                        RibbonCommandButton button = new RibbonCommandButton();
                        button.Id = id;
                        button.Text = itemKey.GetValue("Text") as string ?? name;
                        button.Macro = itemKey.GetValue("Macro") as string;
                        button.CommandHandler = new Autodesk.AutoCAD.Windows.RibbonCommandHandler();
                        items.Add(button);
                    }
                }
            }
        }

        /// <summary>
        /// The recent document of a file, or null; the caller disposes it.
        /// </summary>
        internal static RecentDocument FindRecentDocument(string fullName)
        {
            RecentDocument found = null;
            foreach (RecentDocument recDoc in Application.RecentDocuments)
            {
                if (found == null && string.Equals(recDoc.Path, fullName, StringComparison.OrdinalIgnoreCase))
                    found = recDoc;
                else
                    recDoc.Dispose();
            }
            return found;
        }

        /// <summary>
        /// The picture of a file type, small (16) or large (32): a blank placeholder of that size.
        /// </summary>
        internal static ImageSource GetFileImage(string extension, bool small)
        {
            int size = small ? 16 : 32;
            ImageSource image;
            if (!mFileImages.TryGetValue(size, out image))
            {
                image = Autodesk.AutoCAD.Windows.Module.BlankImage(size);
                mFileImages.Add(size, image);
            }
            return image;
        }
    }
}
