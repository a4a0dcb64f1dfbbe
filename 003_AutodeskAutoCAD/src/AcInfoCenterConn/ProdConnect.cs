using System;
using System.Windows;
using System.Runtime.InteropServices;

using System.Reflection.Emit;

using System.Collections.Generic;

using Microsoft.Win32;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.GraphicsSystem;
using Autodesk.AutoCAD.Windows;
using Autodesk.AutoCAD.Internal;
using Autodesk.AutoCAD.Internal.Windows;
using Autodesk.AutoCAD.Geometry;
using Autodesk.Windows;

using InfoCenter = Autodesk.AutoCAD.Windows.InfoCenter;
using Application = Autodesk.AutoCAD.ApplicationServices.Application;
using AcApp = Autodesk.AutoCAD.ApplicationServices.Application;
using System.Globalization;
using System.Text;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Markup;
using System.Xml;
using System.IO;
using System.Diagnostics;

namespace Autodesk.AutoCAD.AcInfoCenterConn
{
    public class AcInfoCenterConn : IExtensionApplication
    {
        /// <summary>
        /// A single manager shared by the process. It is created once on the first idle after
        /// startup that qualifies, and disposed in Terminate.
        /// </summary>
        static InfoCenterManager mICM = null;
        public void Terminate()
        {
            if (mICM != null)
            {
                mICM.Dispose();
            }
        }
        public void Initialize()
        {
            Application.Idle += new EventHandler(OnApplicationIdle);
        }
        // Should we turn on InfoCenter?
        internal static bool NeedInfoCenterOn()
        {
            // InfoCenter is on only when the per-user InfoCenter key exists and its InfoCenterOn
            // value is a DWORD that is not zero. A missing key or a value of another type counts
            // as off.
            bool needInfoCenterOn = true;

            string regProdRootKey = Autodesk.AutoCAD.DatabaseServices.HostApplicationServices.Current.RegistryProductRootKey;

            // The key is opened writable even though it is only read, so the call needs write
            // access to the key.
            using (RegistryKey infoCenterKey = Registry.CurrentUser.OpenSubKey(regProdRootKey + "\\InfoCenter", true))
            {
                if (infoCenterKey == null)
                {
                    needInfoCenterOn = false;
                }
                else
                {
                    object val = infoCenterKey.GetValue("InfoCenterOn");

                    if (val != null && val is int && (int)val != 0)
                    {
                        needInfoCenterOn = true;
                    }
                    else
                    {
                        needInfoCenterOn = false;
                    }
                }
            }

            return needInfoCenterOn;
        }

        /// <summary>
        /// Handler for the first idle in which no document is busy. Returning early leaves it
        /// subscribed, so it tries again on a later idle.
        /// </summary>
        internal static void OnApplicationIdle(Object sender, System.EventArgs e)
        {
            if ( (Application.DocumentManager.Count > 0) && (!Application.IsQuiescent) )
            {
                return;
            }

            // The handler removes itself before the checks, so the decision is made only once per
            // session.
            Application.Idle -= new EventHandler(OnApplicationIdle);

            if (!NeedInfoCenterOn() || Application.IsInPlaceServer == true)
            {
                return;
            }

            // The InfoCenter stays off when it is disabled in the registry or when running as an
            // in-place server.
            if (mICM == null) mICM = new InfoCenterManager();
        }

        /// <summary>
        /// Opens the feedback URL from resources through the shell's default handler.
        /// </summary>
        [CommandMethod("ai_send_feedback")]
        public static void SendFeedback()
        {
            string url = "";
            url = ResxResource.GetString("FEEDBACK_URL");

            System.Diagnostics.Process.Start(url);
        }

    }
    // This class contains methods that manage the Info Center window
    // dock it to ACAD user interface area and communacte with ACAD
    public class InfoCenterManager : IDisposable
    {
        private Autodesk.Internal.InfoCenter.PaletteMgr mInfoCenter = null;
        private Autodesk.Internal.InfoCenter.ProductProfile mProdProfile;
        /// <summary>
        /// A one-shot timer: it fires once a second after construction and FlushBalloonQueue stops
        /// it.
        /// </summary>
        private readonly System.Windows.Threading.DispatcherTimer mFlushBalloonQueueTimer;
        private Autodesk.Internal.InfoCenter.InfoToolbar mToolbar;

        private CommCntrAcCon mCommCntrConn;
        public InfoCenterManager()
        {
            // The connector has to exist before InitToolbar, because CreateInfoCenter is given it.
            mCommCntrConn = new CommCntrAcCon();
            mProdProfile = mCommCntrConn.GetProductProfile();

            InitToolbar();

            // Palette events are hooked up only when a toolbar exists. If they are not,
            // mInfoCenter stays null and balloon requests are ignored.
            if (mToolbar != null)
            {
                mInfoCenter = ComponentManager.InfoCenterPaletteManager;
                mInfoCenter.ICQuery += new EventHandler<Autodesk.Internal.InfoCenter.InfoToolbarItemClickedEventArgs>(mCommCntrConn.IcQueryHandler);
                mInfoCenter.IcLaunch += new EventHandler<Autodesk.Internal.InfoCenter.IcLaunchEventArgs>(mCommCntrConn.IcLaunchHandler);
                mInfoCenter.HelpClicked += new EventHandler<Autodesk.Internal.InfoCenter.HelpEventArgs>(mCommCntrConn.InvokeHelp);
            }
            // restore IC width
            InfoCenter infoCenter = AcApp.InfoCenter;
            // A width saved from the previous session is applied after the toolbar exists.
            if (infoCenter.mInitWidth > 0)
                ToolbarResizeTo(infoCenter.mInitWidth);
            
            AcApp.UserConfigurationManager.CurrentProfileChanged += new ProfileEventHandler(CurrProfileChanged);
            mFlushBalloonQueueTimer = new System.Windows.Threading.DispatcherTimer();
            mFlushBalloonQueueTimer.Tick += new EventHandler(FlushBalloonQueue);
            mFlushBalloonQueueTimer.Interval = new TimeSpan(0, 0, 1);
            mFlushBalloonQueueTimer.Start();
            AcApp.Idle += new System.EventHandler(AcadApplication_Idle);
        }

        /// <summary>
        /// Balloons queued during startup are released once. Failures are ignored so the timer
        /// always stops.
        /// </summary>
        private void FlushBalloonQueue(object sender, System.EventArgs e)
        {
            try
            {
                    InfoBalloonManager _MyAutoCADBalloonManager = InfoBalloonManager.GetManager();
                    if (_MyAutoCADBalloonManager != null)
                    {
                        _MyAutoCADBalloonManager.FlushQueue();
                    }
            }
            catch (System.Exception ) { }
            finally
            {
                mFlushBalloonQueueTimer.Stop();
            }
        }
        private void CurrProfileChanged(object sender, ProfileEventArgs e)
        {
            mCommCntrConn.OnCurrentProfileChanged();
        }
        /// <summary>
        /// Startup balloons are shown on the first idle only.
        /// </summary>
        private void AcadApplication_Idle(object sender, System.EventArgs e)
        {
            AcApp.Idle -= new System.EventHandler(AcadApplication_Idle);
            MyAutoCADBalloon.ShowInfoBalloon();
            CUIRibbonMigrationBalloon.ShowInfoBalloon();
        }

        #region Dock InfoCenter
        private void InitToolbar()
        {
            if (ComponentManager.InfoCenterToolBar == null)
            {
                // The toolbar is created on the main frame window only if no other component has
                // already created it.
                ComponentManager.CreateInfoCenter(Autodesk.AutoCAD.Internal.Utils.GetApplicationFrameHWnd(), mCommCntrConn);
            }
            mToolbar = ComponentManager.InfoCenterToolBar;

            // initialize and add event handler
            InfoCenter infoCenter = Application.InfoCenter;
            infoCenter.Host = ComponentManager.InfoCenterToolBarHost;
            infoCenter.m_pToolbarMoveDelegate = new InfoToolbarMoveDelegate(ToolbarMoved);
            infoCenter.m_pToolbarResizeDelegate = new InfoToolbarResizeTo(ToolbarResizeTo);

            mToolbar.ToolbarFocusChanged += new EventHandler<System.EventArgs>(ToolbarFocusChanged);
            mToolbar.InfoToolbarButtonClicked += new EventHandler<Autodesk.Internal.InfoCenter.InfoToolbarItemClickedEventArgs>(ToolbarButtonClicked);
            InfoBalloonManager acadBalloonManager = InfoBalloonManager.GetManager();
            acadBalloonManager.OnShowInfoBalloon += new ShowInfoBalloonDelegate(ShowInfoBalloonHandler);

            // Setting the taskdialog icon to ACAD icon
            if (TaskDialog.DefaultWindowIcon == null)
            {
                TaskDialog.DefaultWindowIcon = Autodesk.AutoCAD.Windows.Visuals.ApplicationIcon;
            }
        }

        private bool mTempRolloutActive = false;
        private void ToolbarButtonClicked(object sender, Autodesk.Internal.InfoCenter.InfoToolbarItemClickedEventArgs e)
        {
            // A temporary rollout widens the InfoCenter area until the toolbar loses focus, as
            // handled in ToolbarFocusChanged.
            if (e.TemporaryRollout)
            {
                mTempRolloutActive = true;
                InfoCenter infoCenter = Application.InfoCenter;
                infoCenter.InfoToolbarSizeChanged(true);
            }
        }

        public Autodesk.Internal.InfoCenter.InfoToolbar Toolbar
        {
            get { return mToolbar; }
        }
        public Autodesk.Internal.InfoCenter.PaletteMgr PaletteManager
        {
            // The palette manager is initialised lazily on first access. This throws if the
            // toolbar was never created.
            get { if (!mInfoCenter.Initialized) mInfoCenter.Initialize(); return mInfoCenter; }
        }

        private void ToolbarFocusChanged(object sender, System.EventArgs e)
        {
            InfoCenter infoCenter = Application.InfoCenter;

            infoCenter.KeepFocus = mToolbar.KeepFocus;
            if (!mToolbar.KeepFocus && mTempRolloutActive == true)
            {

                mTempRolloutActive = false;

                infoCenter.InfoToolbarSizeChanged(false);
            }
        }

        private void ToolbarMoved()
        {
            if (mToolbar != null)
            {
                mToolbar.Moved();
            }
        }

        /// <summary>
        /// The width argument is not used; the toolbar refreshes itself to fit its host.
        /// </summary>
        private void ToolbarResizeTo(int width)
        {
            if (mToolbar != null)
            {
                mToolbar.Refresh();
            }
        }

#endregion

        /// <summary>
        /// Show info balloon and update status bar area meter
        /// </summary>
        /// <param name="sender">Action initiated by</param>
        /// <param name="args"> ShowInfoBalloon arguments</param>
        /// Note: This is the entry to allow applications to show 
        /// info balloons through the balloon manager so that info
        /// balloons can be queued and some user control exists
        /// 
        private void ShowInfoBalloonHandler(object sender, InfoBalloonEventArgs args)
        {
            if (mInfoCenter == null || args == null)
            {
                return;
            }

            // Three routes: caller-supplied XAML, an ImageSource inserted into the parsed
            // template, or an image URI formatted into the template.
            if (args.UseXaml)
            {
                mInfoCenter.ShowBalloon(args.MessageID, args.AppName, args.Title, args.XamlFragment);
            }
            else
            {
                if (args.ImageSource != null)
                {
                    try
                    {
                        string xamlFragment;
                        xamlFragment = ConvertMessageToXaml(args.MainMessage, args.DetailMessage, null);

                        // Create the Xaml object from 'xamlFragment'
                        // StringReader can be used to wrap a string into an xml reader
                        XmlTextReader xmlReader = new XmlTextReader(new StringReader(xamlFragment));
                        // DTDs are refused when the message XAML is parsed.
                        xmlReader.DtdProcessing = DtdProcessing.Prohibit;
                        // XamlReader does not implement XlmReader.
                        // Use the Load(object) method whose argument type is taylored for XamlReader.
                        FrameworkElement parsedXamlFragment = XamlReader.Load(xmlReader) as FrameworkElement;
                        xmlReader.Close();
                        if (parsedXamlFragment == null)
                        {
                            return;
                        }

                        // The template is expected to be a StackPanel whose second child is a
                        // StackPanel holding the title and details. If it has a different shape,
                        // an exception is thrown and caught below, and no balloon is shown.
                        if (parsedXamlFragment is StackPanel)
                        {
                            StackPanel rootpanel = parsedXamlFragment as StackPanel;
                            StackPanel logicpanel = rootpanel.Children[1] as StackPanel;
                            System.Windows.Controls.Image image = new System.Windows.Controls.Image();
                            image.Stretch = Stretch.Fill;
                            image.Margin = new Thickness(0, 5, 0, 5);
                            image.Source = args.ImageSource;
                            logicpanel.Children.Insert(0, image);  //Add the image to the top of Title/Details column.

                        }
                        mInfoCenter.ShowBalloon(args.MessageID, args.AppName, args.Title, parsedXamlFragment);
                    }
                    catch (System.Exception)
                    { }
                }
                else
                {
                    string xamlFragment;
                    if (args.Image == null)
                        xamlFragment = ConvertMessageToXaml(args.MainMessage, args.DetailMessage, null);
                    else xamlFragment = ConvertMessageToXaml(args.MainMessage, args.DetailMessage, args.Image.ToString());

                    if (null == xamlFragment) return;
                    mInfoCenter.ShowBalloon(args.MessageID, args.AppName, args.Title, xamlFragment);
                }
            }
        }

        /// <summary>
        /// The template is chosen by whether imageUri is null. Placeholders: {0} image, {1} main,
        /// {2} detail when there is an image; otherwise {0} main and {1} detail. Messages are
        /// substituted without XML escaping, and braces in a template other than placeholders make
        /// Format throw.
        /// </summary>
        internal string ConvertMessageToXaml(string mainMessage, string detailMessage, string imageUri)
        {

            if (imageUri != null)
            {
                byte[] dykTemplateByte = ResxResource.GetObject("DykTemplate") as byte[];

                if (dykTemplateByte == null) return null;

                string dykTemplate = Encoding.ASCII.GetString(dykTemplateByte);

                if (dykTemplate == null) return null;

                return string.Format(dykTemplate, imageUri, mainMessage, detailMessage);
            }

            byte[] dykTemplateNoImageByte = ResxResource.GetObject("DykTemplateNoImage") as byte[];

            if (dykTemplateNoImageByte == null) return null;

            string dykTemplateNoImage = Encoding.ASCII.GetString(dykTemplateNoImageByte);

            if (dykTemplateNoImage == null) return null;

            return string.Format(dykTemplateNoImage, mainMessage, detailMessage);
        }

        /// <summary>
        /// This throws when the palette manager was never assigned because no toolbar was created.
        /// </summary>
        public void Dispose()
        {
            //remove event handler
            mInfoCenter.Dispose();

            InfoBalloonManager acadBalloonManager = InfoBalloonManager.GetManager();

            if (acadBalloonManager != null)
                acadBalloonManager.OnShowInfoBalloon -= new ShowInfoBalloonDelegate(ShowInfoBalloonHandler);
        }
    }
    ///
    /// This class implements the ICommunicationCenterConnector interface
    /// It is exposed to the InfoCenter/Cipmanager interface
    /// The Communication Center provides this class and it's helper class,
    /// The ICommunicationCenterConnector interface as an "mixin" to give ProductProfile
    /// information to DLL's like the cipmanager and infocenter/malens dll's that will not
    /// link statically to ACAD.  This is done clean v dirty (ie not passing register settings)
    /// so that product profiles can be maintained from the same place (in AutoCAD) for both
    /// internal and third party based apps.
    ///
    class CommCntrAcCon : Autodesk.Internal.InfoCenter.ICommunicationCenterConnector
    {
        private EventHandler<System.EventArgs> m_CurrentProfileChanged;

        private string GetRegProdRootKey()
        {
            return Autodesk.AutoCAD.DatabaseServices.HostApplicationServices.Current.RegistryProductRootKey;
        }

        private Autodesk.Internal.InfoCenter.ProductProfile GetProdProfile()
        {
            Autodesk.Internal.InfoCenter.ProductProfile prodProfile = new Autodesk.Internal.InfoCenter.ProductProfile();

            string productRootKey = Autodesk.AutoCAD.DatabaseServices.HostApplicationServices.Current.RegistryProductRootKey;
            string prograM = Autodesk.AutoCAD.DatabaseServices.HostApplicationServices.Current.Program;

            prodProfile.UserDataFilePath = Autodesk.AutoCAD.DatabaseServices.HostApplicationServices.Current.LocalRootFolder;
            prodProfile.ProductHKCUPath = productRootKey;
            prodProfile.ProductHKLMPath = productRootKey;

            // The locale is the part after the last ':' of the root key, and the language code is
            // the part between the last '-' and the following ':'. A key without ':' after the
            // last '-' makes Substring throw.
            prodProfile.Locale = productRootKey.Substring(productRootKey.LastIndexOf(":") + 1);

            string prodNameVersion = "ACAD";
            string temp = productRootKey.Substring(productRootKey.LastIndexOf("-") + 1);
            string rel = Application.Version.ToString();

            prodNameVersion += ":";
            prodNameVersion += prograM;   //"acad" take from HostApplicationServices
            prodNameVersion += ":";
            prodNameVersion += temp.Substring(0, temp.IndexOf(":"));//LangCode, take from ProductKey
            prodNameVersion += ":";

            // When the machine key cannot be opened, ReadProperty returns the defaults. The key is
            // not closed here.
            RegistryKey prodKeyLocalMachine = Registry.LocalMachine.OpenSubKey(productRootKey);

            prodProfile.SerialNumber = (string)ReadProperty(prodKeyLocalMachine, null, "SerialNumber", "");
            prodProfile.ProductPath = (string)ReadProperty(prodKeyLocalMachine, null, "Location", "");
            prodProfile.ProductMsiGuid = (string)ReadProperty(prodKeyLocalMachine, null, "ProductCode", "");

            // A release read from the registry replaces the application version. An empty release
            // string makes rel[0] throw.
            rel = (string)ReadProperty(prodKeyLocalMachine, null, "Release", rel);
            if (!(rel[0].Equals('R')))
            {
                rel = 'R' + rel;  // make sure Rel has 'R' in the beginning.
            }
            prodNameVersion += rel;//ReleaseNumber, take from EXE's version resource for now, should think of a more reliable way in the future.

            prodProfile.ProductNameVersion = prodNameVersion; //"ACAD:acad:2510:R15.00"

            prodProfile.ProductName = Autodesk.AutoCAD.DatabaseServices.HostApplicationServices.Current.Product;

            return prodProfile;
        }
        /// <summary>
        /// Reads a property value from the registry.
        /// </summary>
        /// <param name="rootKey">The root key to look in.</param>
        /// <param name="subKey">The sub key to look in. If it's null, then rootKey is used.</param>
        /// <param name="name">The value to read.</param>
        /// <param name="value">The default value to return if the registry key is null.  The returned type is converted
        /// to the type of this value.</param>
        public object ReadProperty(RegistryKey rootKey, string subKey, string name, object value)
        {
            RegistryKey currentKey = rootKey;
            try
            {
                // if subKey is not null, we have to open it.
                // Open it readonly.

                if (subKey != null && currentKey != null)
                {
                    currentKey = rootKey.OpenSubKey(subKey);
                }

                // Read the value.  If currentKey is null (which is possible if OpenSubKey couldn't open it
                // and returned null), then we just want the default value passed in.

                object returnValue = null;
                if (currentKey != null)
                {
                    returnValue = currentKey.GetValue(name, value);
                }

                // If the value is null, there's nothing to convert, so return it

                if (value == null)
                {
                    return returnValue;
                }

                // If the target type is a string, we're done too

                string s = returnValue as string;
                if (s == null)
                {
                    // The returnValue is either null or something other than a string
                    // In either case the value used was the origninal default
                    // just return that
                    return returnValue != null ? returnValue : value;
                }

                // We have a non null string value from the registry convert
                // it to the type of value passed in.

                return System.ComponentModel.TypeDescriptor.GetConverter(value.GetType())
                                     .ConvertFromInvariantString(s);
            }
            finally
            {
                // Only a subkey opened here is closed; the caller's rootKey is left open.
                if (currentKey != rootKey && currentKey != null)
                {
                    currentKey.Close();
                }
            }

        }

        #region Class Operations
        /// <summary>
        /// Raises the CurrentProfileChanged event
        /// </summary>
        internal void OnCurrentProfileChanged()
        {
            if (m_CurrentProfileChanged != null)
            {
                m_CurrentProfileChanged(this, new System.EventArgs());
            }
        }
        #endregion Class Operations

        #region Class ICommunicationCenterConnector Implementation

        #region Interface Methods

        public Autodesk.Internal.InfoCenter.ProductProfile GetProductProfile()
        {
            return GetProdProfile();
        }


        #endregion Interface Methods

        #region Interface Properties

        public string ProductRootKey
        {
            get { return GetRegProdRootKey(); }
        }

        public string SubAwareClientInfo
        {
            get
            {
                return AcApp.InfoCenter.SubAwareClientInfo;
            }
        }

        public void LaunchSubAwareModule(short resReqId, string CourseId, string ModuleId)
        {
            AcApp.InfoCenter.LaunchSubAwareModule(resReqId, CourseId, ModuleId);
        }

        public System.Globalization.CultureInfo CurrentUICulture()
        {
            return new CultureInfo(SystemObjects.DynamicLinker.ProductLcid, true);
        }

        /// <summary>
        /// Used only when the version number from the root key, taken modulo 1000, is in the list
        /// below; otherwise the result is an empty string. Convert throws if that segment is not
        /// numeric.
        /// </summary>
        public string CurrentProfileKey
        {
            get
            {
                string productRootKey = Autodesk.AutoCAD.DatabaseServices.HostApplicationServices.Current.RegistryProductRootKey;
                string temp = productRootKey.Substring(productRootKey.LastIndexOf("-") + 1);
                temp = temp.Substring(0, temp.IndexOf(":"));
                int version = System.Convert.ToInt32(temp);
                if (EnableProfileBasedInfoCenter(version) == true)
                {
                    productRootKey += "\\" + "Profiles" + "\\" + AcApp.GetSystemVariable("CPROFILE");
                    return productRootKey;
                }
                return string.Empty;
            }
        }

        #region unused properties
        public string SubAwareServiceUrl
        {
            get
            {
                return null;
            }
        }

        public string SearchServiceUrl
        {
            get
            {
                return null;
            }
        }
        #endregion unused properties

        private bool EnableProfileBasedInfoCenter(int currentVersion)
        {
            switch (currentVersion % 1000)
            {
                case 3:
                case 5:
                case 13:
                case 14:
                case 15:
                    return true;
                default:
                    return false;
            };
        }

        #endregion Interface Properties

        #endregion

        #region Class Events
        public event EventHandler<System.EventArgs> CurrentProfileChanged
        {
            add
            {
                m_CurrentProfileChanged += value;
            }
            remove
            {
                m_CurrentProfileChanged -= value;
            }
        }

        public void IcQueryHandler(object sender, Autodesk.Internal.InfoCenter.InfoToolbarItemClickedEventArgs e)
        {
            Autodesk.Internal.InfoCenter.InfoToolbar infoToolbar = sender as Autodesk.Internal.InfoCenter.InfoToolbar;

            // Queries without a palette index are not logged.
            if (infoToolbar == null || e.PaletteIndex < 0)
                return;

            CipUtils.Instance().LogIcQuery(e.QueryText, e.PaletteIndex);
        }

        public void IcLaunchHandler(object sender, Autodesk.Internal.InfoCenter.IcLaunchEventArgs e)
        {
            CipUtils.Instance().LogIcLaunch(e.mIcType, e.mGroup, e.mCategory, e.mTitle, e.mUrl);

        }

        internal void InvokeHelp(object sender, Autodesk.Internal.InfoCenter.HelpEventArgs e)
        {
            if (e.IsChmFile)
            {
                string htmTopic = e.Topic;
                FileInfo info = new FileInfo(htmTopic);
                CipUtils.Instance().SetUaLaunchType("InfoCenter");
                // The extension is removed before the topic is passed to InvokeHelp. The extension
                // is matched ignoring case, and only the last ".htm" is removed.
                if (info.Extension.Equals(".htm", StringComparison.InvariantCultureIgnoreCase))
                {
                    //The Autodesk.AutoCAD.ApplicationServices.Application doesn't like the .htm extension.
                    int index = htmTopic.LastIndexOf(".htm", StringComparison.OrdinalIgnoreCase);    //Remove the extension (.htm)
                    htmTopic = htmTopic.Remove(index, 4);
                }

                Autodesk.AutoCAD.ApplicationServices.Application.InvokeHelp(e.ChmFilename, htmTopic);
            }
            else
            {
                // use the acad help system for 3.0 or greater.
                Autodesk.AutoCAD.ApplicationServices.Application.InvokeHelp(e.Uri, string.Empty);
            }
        }

        #endregion
    }
}
