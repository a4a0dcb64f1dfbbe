// Stand-in for the host program's executable: sets up the stand-in native core with a drawing,
// starts 008 (acmgd.dll) through its own ExtensionApplication_App, demand-loads the parts, adds the
// host's own drawing commands and SETVAR, reads the command line from standard input until QUIT,
// then ends as the host does: begin-quit, then 008's own end (which ends the parts it initialized).
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Runtime;

namespace StandIn
{
    public static class Program
    {
        /// <summary>The parts that the host demand-loads, by file name, after the core has started.</summary>
        public static readonly string[] Parts = { "AcUnderlay.dll", "ExportLayout.dll", "AcMultiLineUi.dll", "AcImpressionUI.dll" };

        public static int Main(string[] args)
        {
            Start(args.Length > 0 ? args[0] : null);
            HostCore.Run();
            HostCore.Quit();
            s_core.Terminate();
            return 0;
        }

        private static IExtensionApplication s_core;

        /// <summary>Everything up to the first "Command: " prompt.</summary>
        public static void Start(string drawing)
        {
            AddHostCommands();
            HostCore.OpenDocument(drawing != null ? Path.GetFullPath(drawing) : null);
            Assembly core = ExtensionLoader.Load("acmgd.dll");
            IExtensionApplication app = (IExtensionApplication)core.CreateInstance("Autodesk.AutoCAD.Internal.ExtensionApplication_App");
            app.Initialize();
            s_core = app;
            foreach (string part in Parts)
                if (File.Exists(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, part)))
                    ExtensionLoader.Load(part);
            HostCore.RunWpf(() => Shell("Autodesk.AutoCAD.Internal.Windows.MenuServices").GetMethod("Initialize")
                .Invoke(null, new object[] { HostApplicationServices.Current.Product, MenuRecentFiles }));
        }

        /// <summary>How many recent drawings the application menu lists.</summary>
        private const int MenuRecentFiles = 9;

        /// <summary>A class of 003 (AcWindows.dll, loaded by the core's start) that the host calls.</summary>
        private static Type Shell(string name) =>
            AppDomain.CurrentDomain.GetAssemblies().First(a => a.GetName().Name == "AcWindows").GetType(name, true);

        /// <summary>Opens a quick view (of the drawings or of the current drawing's layouts) through its manager.</summary>
        private static void QuickView(string manager) => HostCore.RunWpf(() =>
        {
            object instance = Shell(manager).GetMethod("GetInstance").Invoke(null, null);
            instance.GetType().GetMethod("InvokeQVCtrl").Invoke(instance, null);
        });

        private static void AddHostCommands()
        {
            HostCore.AddCommand("HOST", "NEW", null, CommandFlags.Session, () => HostCore.OpenDocument(null));
            HostCore.AddCommand("HOST", "OPEN", null, CommandFlags.Session, () =>
                HostCore.OpenDocument(Path.GetFullPath(Ask("Enter name of drawing to open: "))));
            HostCore.AddCommand("HOST", "SAVEAS", null, CommandFlags.Modal, () =>
                HostCore.SaveDocument(HostCore.Current, Path.GetFullPath(Ask("Save drawing as: "))));
            HostCore.AddCommand("HOST", "CLOSE", null, CommandFlags.Session, () => HostCore.CloseDocument(HostCore.Current, null));
            HostCore.AddCommand("HOST", "QVDRAWING", null, CommandFlags.Modal, () => QuickView("Autodesk.AutoCAD.Ribbon.DocumentsQuickViewManager"));
            HostCore.AddCommand("HOST", "QVLAYOUT", null, CommandFlags.Modal, () => QuickView("Autodesk.AutoCAD.Ribbon.LayoutsQuickViewManager"));
            HostCore.AddCommand("HOST", "NETLOAD", null, CommandFlags.Modal, () =>
                ExtensionLoader.Load(Path.GetFullPath(Ask("Assembly file name: "))));
            HostCore.AddCommand("HOST", "SETVAR", null, CommandFlags.Modal, () =>
            {
                string name = Ask("Enter variable name: ");
                object value = HostCore.GetVariable(name) ?? throw new ArgumentException("Unknown variable name " + name.ToUpperInvariant() + ".");
                HostCore.SetVariable(name, Convert.ChangeType(Ask("Enter new value for " + name.ToUpperInvariant() + " <" + value + ">: "), value.GetType(), CultureInfo.InvariantCulture));
            });
        }

        private static string Ask(string prompt)
        {
            string answer = HostCore.ReadLine(prompt);
            if (string.IsNullOrEmpty(answer) || answer == "*Cancel*")
                throw new CancelledException();
            return answer;
        }
    }
}
