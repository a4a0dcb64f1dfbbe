// Stand-in for the desktop's opener, to which Process.Start hands a web address or a document
// (ShellExecute on the host's system). When the setting STANDIN_OPENER_LOG names a file (or a
// caller asks for it), Process.Start(ProcessStartInfo) is routed here: the address is recorded,
// in Opened and as a line of that file, instead of launching a browser, and no process is started
// (null, as when an open program takes the document). Without the setting nothing is changed.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace StandIn
{
    public static class P003Opener
    {
        public const string Setting = "STANDIN_OPENER_LOG";

        private static bool s_installed;

        /// <summary>The addresses opened since the hook was put in, in order.</summary>
        public static List<string> Opened { get; } = new List<string>();

        /// <summary>The file each opened address is added to as a line; null for none.</summary>
        public static string LogFile { get; set; }

        /// <summary>Puts the hook in when the setting names a file.</summary>
        public static void Install()
        {
            string log = Environment.GetEnvironmentVariable(Setting);
            if (!string.IsNullOrEmpty(log))
                Record(log);
        }

        /// <summary>Routes Process.Start(ProcessStartInfo) to Open from now on (once).</summary>
        public static void Record(string logFile)
        {
            LogFile = logFile;
            if (s_installed)
                return;
            MethodInfo from = typeof(Process).GetMethod("Start", BindingFlags.Public | BindingFlags.Static, null, new[] { typeof(ProcessStartInfo) }, null);
            MethodInfo to = typeof(P003Opener).GetMethod(nameof(Open), BindingFlags.NonPublic | BindingFlags.Static);
            Redirect(from, to);
            s_installed = true;
        }

        private static Process Open(ProcessStartInfo startInfo)
        {
            string address = startInfo.FileName;
            lock (Opened)
                Opened.Add(address);
            if (LogFile != null)
                File.AppendAllText(LogFile, address + Environment.NewLine);
            return null;
        }

        [DllImport("libc", SetLastError = true)]
        private static extern int mprotect(IntPtr address, UIntPtr length, int protection);

        /// <summary>
        /// Makes the compiled code of 'from' jump to the compiled code of 'to' (x64: mov rax, to;
        /// jmp rax), so every caller of 'from' runs 'to'.
        /// </summary>
        private static unsafe void Redirect(MethodInfo from, MethodInfo to)
        {
            if (IntPtr.Size != 8 || RuntimeInformation.ProcessArchitecture != Architecture.X64)
                throw new PlatformNotSupportedException("The opener stand-in hooks x64 code only.");
            RuntimeHelpers.PrepareMethod(from.MethodHandle);
            RuntimeHelpers.PrepareMethod(to.MethodHandle);
            byte* code = (byte*)from.MethodHandle.GetFunctionPointer();
            long target = to.MethodHandle.GetFunctionPointer().ToInt64();
            long page = (long)code & ~4095L;
            const int ReadWriteExecute = 7;
            if (mprotect(new IntPtr(page), new UIntPtr(8192), ReadWriteExecute) != 0)
                throw new InvalidOperationException("The opener stand-in cannot change the code of Process.Start.");
            code[0] = 0x48;
            code[1] = 0xB8;
            *(long*)(code + 2) = target;
            code[10] = 0xFF;
            code[11] = 0xE0;
        }
    }
}
