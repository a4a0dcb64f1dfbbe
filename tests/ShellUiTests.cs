using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Threading;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Runtime;
using Autodesk.Internal.InfoCenter;
using Microsoft.Win32;
using Xunit;

namespace Tests
{
    /// <summary>
    /// 003's shell UI where it is reached without WPF: the feedback command, the
    /// product profile, the ribbon's command macros and the quick view's commands.
    /// </summary>
    public class ShellUiTests
    {
        private static Assembly AcWindows => AppDomain.CurrentDomain.GetAssemblies().Single(a => a.GetName().Name == "AcWindows");

        public ShellUiTests()
        {
            HostSession.EnsureStarted();
        }

        private static object Call(string type, string method, params object[] args) =>
            AcWindows.GetType(type).GetMethod(method, args.Select(a => a.GetType()).ToArray()).Invoke(null, args);

        // The feedback address is a document to open. Mono gives a document to the shell only
        // when it cannot run it, so an executable file of that name in the working folder is run
        // in its place and tells that it was opened.
        [Fact]
        public void SendFeedbackOpensTheAddressFromTheResources()
        {
            string address = new ResourceManager("Autodesk.AutoCAD.Windows.ResxResource", AcWindows).GetString("FEEDBACK_URL");
            string folder = Path.Combine(Path.GetTempPath(), "feedback-" + Guid.NewGuid().ToString("N"));
            string document = Path.Combine(folder, address), mark = Path.Combine(folder, "opened");
            Directory.CreateDirectory(folder);
            File.WriteAllText(document, "#!/bin/sh\necho \"$0\" > '" + mark + "'\n");
            Process.Start("chmod", "+x " + document).WaitForExit();
            string before = Directory.GetCurrentDirectory();
            Directory.SetCurrentDirectory(folder);
            try
            {
                HostSession.Run("AI_SEND_FEEDBACK");
            }
            finally
            {
                Directory.SetCurrentDirectory(before);
            }
            for (int i = 0; i < 100 && !File.Exists(mark); i++)
                Thread.Sleep(100);
            Assert.Equal(document, File.ReadAllText(mark).Trim());
            Directory.Delete(folder, true);
        }

        // The part's start subscribes the idle on which the InfoCenter manager is made when the
        // InfoCenterOn setting is on: the manager gets as far as its toolbar, which is WPF's.
        [Fact]
        public void FirstIdleMakesTheInfoCenterManagerWhenItIsOn()
        {
            string key = HostApplicationServices.Current.RegistryProductRootKey + @"\InfoCenter";
            try
            {
                using (RegistryKey infoCenter = Registry.CurrentUser.CreateSubKey(key))
                    infoCenter.SetValue("InfoCenterOn", 1, RegistryValueKind.DWord);
                ((IExtensionApplication)Activator.CreateInstance(AcWindows.GetType("Autodesk.AutoCAD.AcInfoCenterConn.AcInfoCenterConn"))).Initialize();
                Assert.Contains("InfoCenterManager needs WPF", HostSession.Run());
            }
            finally
            {
                Registry.CurrentUser.DeleteSubKeyTree(key, false);
            }
        }

        /// <summary>A product's registry root key: its id after the last '-', its locale after the ':'.</summary>
        private sealed class ProductKey : HostApplicationServices
        {
            public override string RegistryProductRootKey => @"Software\CadHost\R1.0\HOST-5013:409";
        }

        // The profile names the product as ACAD:program:id:Rversion; the profile key follows the
        // current profile only for the product ids that take it (13 is one).
        [Fact]
        public void ConnectorBuildsTheProductProfileFromTheProductKey()
        {
            HostApplicationServices host = HostApplicationServices.Current;
            HostApplicationServices.Current = new ProductKey();
            try
            {
                ICommunicationCenterConnector connector = (ICommunicationCenterConnector)Activator.CreateInstance(
                    AcWindows.GetType("Autodesk.AutoCAD.AcInfoCenterConn.CommCntrAcCon"), true);
                ProductProfile profile = connector.GetProductProfile();
                Assert.Equal("ACAD:cadhost:5013:R" + Application.Version, profile.ProductNameVersion);
                Assert.Equal("409", profile.Locale);
                Assert.Equal(@"Software\CadHost\R1.0\HOST-5013:409\Profiles\" + Application.GetSystemVariable("CPROFILE"),
                    connector.GetType().GetProperty("CurrentProfileKey").GetValue(connector));
            }
            finally
            {
                HostApplicationServices.Current = host;
            }
        }

        // The hatch converters (WPF value converters, which Mono cannot load) send their macros
        // through RibbonUtil; this is the annotative switch's: its cancels, then the command and
        // its answers, each ended by a line break.
        [Fact]
        public void RibbonMacroTypesTheCommandAndItsAnswers()
        {
            Call("Autodesk.AutoCAD.Ribbon.RibbonUtil", "SendStringToExecute", "^R^C^C_-hatchedit\n_an\n_Y\n",
                true, false, false, true, new object(), Enum.Parse(AcWindows.GetType("Autodesk.AutoCAD.Ribbon.SenderType"), "Ribbon"), true);
            Assert.Contains("hatchedit _an _Y", HostSession.Run());
        }

        // A quick view's close sends its command to the drawing it shows, which closes.
        [Fact]
        public void QuickViewCloseClosesItsDrawing()
        {
            HostSession.Run("NEW");
            DocumentCollection documents = Application.DocumentManager;
            Document doc = documents.MdiActiveDocument;
            Call("Autodesk.AutoCAD.Ribbon.QuickViewManagerUtility", "CloseDocument", doc);
            HostSession.Run();
            Assert.DoesNotContain(doc, documents.Cast<Document>());
        }
    }
}
