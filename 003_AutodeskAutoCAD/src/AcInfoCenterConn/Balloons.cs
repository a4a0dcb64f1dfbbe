using System;
using System.Collections.Generic;
using System.Security;
using System.Text;
using Microsoft.Win32;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Internal.Windows;
using Autodesk.AutoCAD.Windows;

namespace Autodesk.AutoCAD.AcInfoCenterConn
{
    /// <summary>
    /// Builds an info balloon from a title and two messages and hands it to the balloon manager,
    /// which queues it until the InfoCenter shows balloons.
    /// </summary>
    internal static class BalloonHelper
    {
        internal static void Show(string messageId, string title, string mainMessage, string detailMessage)
        {
            byte[] template = ResxResource.GetObject("DykTemplateNoImage") as byte[];
            if (template == null)
                return;
            string xamlFragment = string.Format(Encoding.ASCII.GetString(template), SecurityElement.Escape(mainMessage ?? ""), SecurityElement.Escape(detailMessage ?? ""));
            InfoBalloonManager.GetManager().ShowInfoBalloon(new InfoBalloonEventArgs(messageId, ResxResource.GetString("BalloonAppName"), title, xamlFragment));
        }

        /// <summary>
        /// True the first time it is asked for a name, for each user: the answer is kept as a value
        /// of the product's InfoCenter key.
        /// </summary>
        internal static bool FirstTime(string valueName)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(HostApplicationServices.Current.RegistryProductRootKey + "\\InfoCenter"))
            {
                if (key == null || key.GetValue(valueName) != null)
                    return false;
                key.SetValue(valueName, 1);
                return true;
            }
        }
    }

    /// <summary>
    /// The balloon that tells a user, once, that his settings can be kept with his account.
    /// </summary>
    internal static class MyAutoCADBalloon
    {
        internal static void ShowInfoBalloon()
        {
            if (BalloonHelper.FirstTime("MyBalloonShown"))
                BalloonHelper.Show("MyBalloon", ResxResource.GetString("MyBalloonTitle"), ResxResource.GetString("MyBalloonMain"), ResxResource.GetString("MyBalloonDetail"));
        }
    }

    /// <summary>
    /// The balloon that tells a user, once, that his menus were brought over to the ribbon.
    /// </summary>
    internal static class CUIRibbonMigrationBalloon
    {
        internal static void ShowInfoBalloon()
        {
            if (BalloonHelper.FirstTime("CUIRibbonMigrationShown"))
                BalloonHelper.Show("CUIRibbonMigration", ResxResource.GetString("CUIMigrationTitle"), ResxResource.GetString("CUIMigrationMain"), ResxResource.GetString("CUIMigrationDetail"));
        }
    }

    /// <summary>
    /// Balloons of the application loader: an application is being downloaded, was downloaded or
    /// not, was loaded (with its readme and message), or failed to load (with its log file).
    /// </summary>
    public static class AppLoaderBalloonHelper
    {
        // The downloads under way, by their token: the application's name and the share received.
        private static readonly Dictionary<uint, KeyValuePair<string, int>> mDownloads = new Dictionary<uint, KeyValuePair<string, int>>();

        public static void OnDownloadStart(string productName, uint nToken)
        {
            mDownloads[nToken] = new KeyValuePair<string, int>(productName, 0);
            BalloonHelper.Show("AppDownload:" + productName, ResxResource.GetString("AppDownloadTitle"), string.Format(ResxResource.GetString("AppDownloadStart"), productName), "");
        }

        /// <summary>
        /// Keeps the share of a download received so far, in percent.
        /// </summary>
        public static void OnDownloadProgress(uint nToken, uint nBytesRead, uint nBytesTotal)
        {
            KeyValuePair<string, int> download;
            if (nBytesTotal > 0 && mDownloads.TryGetValue(nToken, out download))
                mDownloads[nToken] = new KeyValuePair<string, int>(download.Key, (int)(100L * nBytesRead / nBytesTotal));
        }

        public static void OnDownloadComplete(string productName)
        {
            Forget(productName);
            BalloonHelper.Show("AppDownload:" + productName, ResxResource.GetString("AppDownloadTitle"), string.Format(ResxResource.GetString("AppDownloadComplete"), productName), "");
        }

        public static void OnDownloadError(string productName)
        {
            int received = Forget(productName);
            BalloonHelper.Show("AppDownload:" + productName, ResxResource.GetString("AppDownloadTitle"), string.Format(ResxResource.GetString("AppDownloadError"), productName), string.Format(ResxResource.GetString("AppDownloadReceived"), received));
        }

        // Drops the download of an application; returns the share it had received.
        private static int Forget(string productName)
        {
            foreach (KeyValuePair<uint, KeyValuePair<string, int>> download in mDownloads)
            {
                if (download.Value.Key == productName)
                {
                    mDownloads.Remove(download.Key);
                    return download.Value.Value;
                }
            }
            return 0;
        }

        public static void OnApplicationLoaded(string productName, string readme, string message)
        {
            string detail = string.IsNullOrEmpty(readme) ? "" : string.Format(ResxResource.GetString("AppLoadedDetail"), readme);
            BalloonHelper.Show("AppLoaded:" + productName, ResxResource.GetString("AppLoadedTitle"), string.IsNullOrEmpty(message) ? productName : message, detail);
        }

        public static void OnApplicationFailed(string productName, string logFile)
        {
            string detail = string.IsNullOrEmpty(logFile) ? "" : string.Format(ResxResource.GetString("AppFailedDetail"), logFile);
            BalloonHelper.Show("AppFailed:" + productName, ResxResource.GetString("AppFailedTitle"), string.Format(ResxResource.GetString("AppFailedMain"), productName), detail);
        }
    }

    /// <summary>
    /// The balloon that points a user at the InfoCenter.
    /// </summary>
    public static class InfoCenterBalloonHelper
    {
        public static void DisplayAwarenessInfoCenterBalloon()
        {
            BalloonHelper.Show("InfoCenterAwareness", ResxResource.GetString("AwarenessTitle"), ResxResource.GetString("AwarenessMain"), ResxResource.GetString("AwarenessDetail"));
        }
    }
}
