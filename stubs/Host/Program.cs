// Stand-in for the host program's executable: sets up the stand-in native core with a drawing,
// starts 008 (acmgd.dll) through its own ExtensionApplication_App, demand-loads the parts, adds the
// host's own drawing commands and SETVAR, and reads the command line from standard input until QUIT.
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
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
            return 0;
        }

        /// <summary>Everything up to the first "Command: " prompt.</summary>
        public static void Start(string drawing)
        {
            AddHostCommands();
            HostCore.OpenDocument(drawing != null ? Path.GetFullPath(drawing) : null);
            Assembly core = ExtensionLoader.Load("acmgd.dll");
            IExtensionApplication app = (IExtensionApplication)core.CreateInstance("Autodesk.AutoCAD.Internal.ExtensionApplication_App");
            app.Initialize();
            foreach (string part in Parts)
                if (File.Exists(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, part)))
                    ExtensionLoader.Load(part);
        }

        private static void AddHostCommands()
        {
            HostCore.AddCommand("HOST", "NEW", null, CommandFlags.Session, () => HostCore.OpenDocument(null));
            HostCore.AddCommand("HOST", "OPEN", null, CommandFlags.Session, () =>
                HostCore.OpenDocument(Path.GetFullPath(Ask("Enter name of drawing to open: "))));
            HostCore.AddCommand("HOST", "SAVEAS", null, CommandFlags.Modal, () =>
                HostCore.SaveDocument(HostCore.Current, Path.GetFullPath(Ask("Save drawing as: "))));
            HostCore.AddCommand("HOST", "CLOSE", null, CommandFlags.Session, () => HostCore.CloseDocument(HostCore.Current, null));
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
