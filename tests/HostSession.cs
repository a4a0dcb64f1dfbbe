using System;
using System.IO;
using Autodesk.AutoCAD.Runtime;
using StandIn;

namespace Tests
{
    /// <summary>
    /// The program, started once for all the tests as the host starts it, with the test plug-in
    /// loaded like a part. Run types lines at the command line and returns what it printed.
    /// </summary>
    public static class HostSession
    {
        private static readonly object s_lock = new object();
        private static bool s_started;

        public static void EnsureStarted()
        {
            lock (s_lock)
            {
                if (s_started)
                    return;
                s_started = true;
                Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
                HostCore.Out = new StringWriter();
                Program.Start(null);
                ExtensionLoader.Load("TestPlugin.dll");
                // The tests type file names at file prompts; the file dialog's test turns FILEDIA back on.
                Run("SETVAR", "FILEDIA", "0");
            }
        }

        public static string Run(params string[] lines)
        {
            EnsureStarted();
            StringWriter output = new StringWriter();
            HostCore.In = new StringReader(string.Join("\n", lines) + "\n");
            HostCore.Out = output;
            HostCore.Echo = true;
            HostCore.Run();
            return output.ToString();
        }
    }
}
