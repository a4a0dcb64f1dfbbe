// Stand-in for the host program's native core: its documents and their drawings, its command
// table and LISP functions, its system variables and its command line (standard input and output).
// It does only what the parts call through their native pointers and functions.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Runtime;

namespace StandIn
{
    /// <summary>A document of the native core: a drawing, its file name, its lock and its events.</summary>
    public sealed class HostDocument
    {
        internal HostDocument(Database database, string fileName)
        {
            Database = database;
            FileName = fileName;
        }

        public Database Database { get; internal set; }
        public string FileName { get; internal set; }
        public string CommandInProgress { get; internal set; } = "";
        public bool IsReadOnly { get; set; }

        /// <summary>The drawing's modified flags (DBMOD) and the values saved around nested work.</summary>
        public int Dbmod { get; set; }
        public Stack<int> DbmodStack { get; } = new Stack<int>();

        /// <summary>The lock modes taken on the document, innermost last.</summary>
        public Stack<int> Locks { get; } = new Stack<int>();

        /// <summary>Objects picked before a command (the implied selection).</summary>
        public List<ObjectId> ImpliedSelection { get; } = new List<ObjectId>();

        /// <summary>Raised for each document event: its name ("CommandWillStart" …) and its argument.</summary>
        public event Action<string, string> Event;

        public void Raise(string name, string argument = "") => Event?.Invoke(name, argument);

        /// <summary>Sets the implied selection (empties it for null) and tells of the change.</summary>
        public void SetImpliedSelection(IEnumerable<ObjectId> ids)
        {
            ImpliedSelection.Clear();
            if (ids != null)
                ImpliedSelection.AddRange(ids);
            Raise("ImpliedSelectionChanged");
        }
    }

    /// <summary>A drawing in the recent-files list.</summary>
    public sealed class HostRecentFile
    {
        public string Path;
        public DateTime LastOpened;
        public bool Pinned;

        /// <summary>The drawing file's header as the file holds it now; null when the file is gone.</summary>
        public DatabaseHeader Header => File.Exists(Path) ? DrawingFiler.ReadHeader(Path) : null;
    }

    /// <summary>A command in the native command table.</summary>
    public sealed class HostCommand
    {
        public string Group, GlobalName, LocalName;
        public CommandFlags Flags;
        public Action Invoke;
    }

    /// <summary>A prompt was cancelled (an empty line where no empty answer is taken, *Cancel*, or the end of input).</summary>
    public sealed class CancelledException : System.Exception
    {
        public CancelledException() : base("*Cancel*") { }
    }

    public static class HostCore
    {
        private static readonly Dictionary<string, HostCommand> s_commands = new Dictionary<string, HostCommand>(StringComparer.OrdinalIgnoreCase);
        private static readonly Dictionary<string, Func<int>> s_lisp = new Dictionary<string, Func<int>>(StringComparer.OrdinalIgnoreCase);
        private static readonly Dictionary<string, object> s_sysvars = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        /// <summary>The system variables that the parts read, with the values a new session starts with.</summary>
        static HostCore()
        {
            object[] defaults =
            {
                "LUNITS", (short)2, "LUPREC", (short)4, "AUNITS", (short)0, "AUPREC", (short)0, "ANGBASE", 0.0, "ANGDIR", (short)0,
                "INSUNITS", (short)4, "DBMOD", (short)0, "CLAYER", "0", "CVPORT", (short)2, "TILEMODE", (short)1, "SDI", (short)0,
                "CPROFILE", "Default", "WSCURRENT", "Drafting", "TOOLTIPS", (short)1, "COLORTHEME", 0, "LWDEFAULT", 25,
                "LOCKUI", (short)0, "CLEANSCREENSTATE", (short)0, "RIBBONSTATE", (short)0, "RIBBONDOCKEDHEIGHT", 0,
                "RIBBONSELECTMODE", (short)1, "RIBBONCONTEXTSELECT", (short)1, "BLOCKEDITOR", (short)0, "LAYERMANAGERSTATE", (short)0,
                "HPASSOC", (short)1, "HPLAYER", ".", "HPANNOTATIVE", (short)0, "QVDRAWINGPIN", (short)0, "QVLAYOUTPIN", (short)0,
                "QVDRAWINGPREVIEWSIZE", (short)200, "TOOLPALETTEPATH", "", "FILEDIA", (short)1, "CMDECHO", (short)1,
            };
            for (int i = 0; i < defaults.Length; i += 2)
                s_sysvars[(string)defaults[i]] = defaults[i + 1];
        }

        public static TextReader In = Console.In;
        public static TextWriter Out = Console.Out;

        /// <summary>Typed lines are echoed when the input is not a terminal, so a transcript reads like a session.</summary>
        public static bool Echo = Console.IsInputRedirected;

        public static List<HostDocument> Documents { get; } = new List<HostDocument>();

        /// <summary>The drawings opened or saved, the latest first.</summary>
        public static List<HostRecentFile> RecentFiles { get; } = new List<HostRecentFile>();

        private static void Remember(string fileName)
        {
            HostRecentFile file = RecentFiles.Find(f => string.Equals(f.Path, fileName, StringComparison.OrdinalIgnoreCase)) ?? new HostRecentFile { Path = fileName };
            RecentFiles.Remove(file);
            file.LastOpened = DateTime.Now;
            RecentFiles.Insert(0, file);
        }
        public static HostDocument Current { get; private set; }

        /// <summary>Document-manager events: their name ("DocumentCreated" …) and the document.</summary>
        public static event Action<string, HostDocument> DocumentEvent;

        /// <summary>Raised whenever the command line is idle, between commands.</summary>
        public static event Action Idle;

        public static event Action<string> SystemVariableChanging;
        public static event Action<string> SystemVariableChanged;

        /// <summary>The arguments of the LISP function being called, and what it returns.</summary>
        public static ResultBuffer LispArguments { get; set; }
        public static object LispResult { get; set; }

        public static bool Quitting { get; private set; }

        /// <summary>Raised when the program quits (QUIT or the end of input), before the parts end.</summary>
        public static event Action BeginQuit;

        public static void Quit() => BeginQuit?.Invoke();

        private static bool s_documentActivationEnabled = true;

        /// <summary>Whether the user may switch documents; a change is told as DocumentActivationChanged.</summary>
        public static bool DocumentActivationEnabled
        {
            get => s_documentActivationEnabled;
            set
            {
                if (value == s_documentActivationEnabled)
                    return;
                s_documentActivationEnabled = value;
                DocumentEvent?.Invoke("DocumentActivationChanged", Current);
            }
        }

        private static System.Windows.Forms.Form s_mainFrame;

        /// <summary>The program's main window: a hidden frame, made when first asked for.</summary>
        public static System.Windows.Forms.Form MainFrame
        {
            get
            {
                if (s_mainFrame == null)
                {
                    s_mainFrame = new System.Windows.Forms.Form { Text = "Host", ShowInTaskbar = false };
                    s_mainFrame.CreateControl();
                }
                return s_mainFrame;
            }
        }

        /// <summary>Set while a command runs when something it did (a cancelled dialog …) cancels it.</summary>
        public static bool CommandCancelled { get; set; }

        // ---- documents ----

        /// <summary>Opens a drawing file, or makes a new drawing when fileName is null, and makes it current.</summary>
        public static HostDocument OpenDocument(string fileName)
        {
            Database db = new Database(fileName == null, true);
            string name = fileName ?? "Drawing" + (Documents.Count + 1) + ".dwg";
            // The open is told to the documents open so far (their editor reactors hear every open).
            List<HostDocument> others = new List<HostDocument>(Documents);
            if (fileName != null)
            {
                others.ForEach(d => d.Raise("BeginDwgOpen", fileName));
                db.ReadDwgFile(fileName, FileShare.Read, true, "");
                Remember(fileName);
                others.ForEach(d => d.Raise("EndDwgOpen", fileName));
            }
            HostDocument doc = new HostDocument(db, name);
            Documents.Add(doc);
            DocumentEvent?.Invoke("DocumentCreated", doc);
            Activate(doc);
            return doc;
        }

        public static void Activate(HostDocument doc)
        {
            if (doc == Current)
                return;
            if (Current != null)
                DocumentEvent?.Invoke("DocumentToBeDeactivated", Current);
            DocumentEvent?.Invoke("DocumentToBeActivated", doc);
            Current = doc;
            HostApplicationServices.WorkingDatabase = doc.Database;
            SetVariable("CVPORT", (short)(doc.Database.TileMode ? 2 : 1));
            DocumentEvent?.Invoke("DocumentBecameCurrent", doc);
            DocumentEvent?.Invoke("DocumentActivated", doc);
        }

        /// <summary>Closes a document, saving it first under saveAs when that is given.</summary>
        public static void CloseDocument(HostDocument doc, string saveAs)
        {
            try
            {
                doc.Raise("BeginDocumentClose", doc.FileName);
            }
            catch (CancelledException)
            {
                doc.Raise("CloseAborted");
                return;
            }
            doc.Raise("CloseWillStart");
            if (saveAs != null)
                SaveDocument(doc, saveAs);
            DocumentEvent?.Invoke("DocumentToBeDestroyed", doc);
            Documents.Remove(doc);
            if (Current == doc)
            {
                Current = null;
                if (Documents.Count > 0)
                    Activate(Documents[Documents.Count - 1]);
                else
                    HostApplicationServices.WorkingDatabase = null;
            }
            DocumentEvent?.Invoke("DocumentDestroyed", doc);
        }

        public static void SaveDocument(HostDocument doc, string fileName)
        {
            doc.Database.SaveAs(fileName, DwgVersion.Current);
            doc.FileName = fileName;
            Remember(fileName);
        }

        // ---- system variables ----

        // LUNITS, LUPREC, AUNITS and AUPREC are the current drawing's (the session's values while none is open).
        public static object GetVariable(string name)
        {
            Database db = Current?.Database;
            switch (db == null ? "" : name.ToUpperInvariant())
            {
                case "LUNITS": return (short)db.Lunits;
                case "LUPREC": return (short)db.Luprec;
                case "AUNITS": return (short)db.Aunits;
                case "AUPREC": return (short)db.Auprec;
            }
            return s_sysvars.TryGetValue(name, out object value) ? value : null;
        }

        public static bool HasVariable(string name) => s_sysvars.ContainsKey(name);

        public static void SetVariable(string name, object value)
        {
            SystemVariableChanging?.Invoke(name);
            Database db = Current?.Database;
            switch (db == null ? "" : name.ToUpperInvariant())
            {
                case "LUNITS": db.Lunits = Convert.ToInt32(value); break;
                case "LUPREC": db.Luprec = Convert.ToInt32(value); break;
                case "AUNITS": db.Aunits = Convert.ToInt32(value); break;
                case "AUPREC": db.Auprec = Convert.ToInt32(value); break;
                default: s_sysvars[name] = value; break;
            }
            SystemVariableChanged?.Invoke(name);
        }

        // ---- command table ----

        public static void AddCommand(string group, string globalName, string localName, CommandFlags flags, Action invoke)
        {
            s_commands[globalName] = new HostCommand { Group = group, GlobalName = globalName, LocalName = localName ?? globalName, Flags = flags, Invoke = invoke };
            if (!string.IsNullOrEmpty(localName) && !localName.Equals(globalName, StringComparison.OrdinalIgnoreCase))
                s_commands[localName] = s_commands[globalName];
        }

        public static bool RemoveCommand(string group, string globalName)
        {
            if (!s_commands.TryGetValue(globalName, out HostCommand cmd) || (group != null && cmd.Group != group))
                return false;
            foreach (string key in s_commands.Where(p => p.Value == cmd).Select(p => p.Key).ToList())
                s_commands.Remove(key);
            return true;
        }

        public static void RemoveGroup(string group)
        {
            foreach (string key in s_commands.Where(p => p.Value.Group == group).Select(p => p.Key).ToList())
                s_commands.Remove(key);
        }

        public static HostCommand FindCommand(string name) => s_commands.TryGetValue(name, out HostCommand cmd) ? cmd : null;

        public static IEnumerable<HostCommand> Commands => s_commands.Values.Distinct();

        /// <summary>A command's native entry point, as the managed side hands it over.</summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void CommandFunction();

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate int LispFunction();

        // (A pointer made from a managed delegate may come back as that delegate, of its own type.)
        public static void AddCommand(string group, string globalName, string localName, CommandFlags flags, IntPtr function)
        {
            Delegate invoke = Marshal.GetDelegateForFunctionPointer(function, typeof(CommandFunction));
            AddCommand(group, globalName, localName, flags, () => invoke.DynamicInvoke());
        }

        public static void DefineLisp(string name, IntPtr function)
        {
            Delegate invoke = Marshal.GetDelegateForFunctionPointer(function, typeof(LispFunction));
            s_lisp[name] = () => (int)invoke.DynamicInvoke();
        }

        public static bool UndefineLisp(string name) => s_lisp.Remove(name);

        // ---- the command line ----

        private static bool s_lineOpen;

        public static void Write(string text)
        {
            Out.Write(text);
            if (text.Length > 0)
                s_lineOpen = !text.EndsWith("\n");
        }

        public static void WriteLine(string text)
        {
            Out.WriteLine(text);
            s_lineOpen = false;
        }

        private static readonly Queue<string> s_queued = new Queue<string>();

        /// <summary>Queues text as if typed: each space or line break ends an input.</summary>
        public static void Queue(string text)
        {
            string[] tokens = text.Replace("\r", "").Split(' ', '\n');
            int count = text.EndsWith(" ") || text.EndsWith("\n") ? tokens.Length - 1 : tokens.Length;
            for (int i = 0; i < count; i++)
                s_queued.Enqueue(tokens[i]);
        }

        /// <summary>Shows a prompt and reads the answer from queued input, else the next input line; null at the end of input.</summary>
        public static string ReadLine(string prompt)
        {
            Out.Write(prompt);
            s_lineOpen = false;
            if (s_queued.Count > 0)
            {
                string queued = s_queued.Dequeue();
                Out.WriteLine(queued);
                return queued.Trim();
            }
            string line = In.ReadLine();
            if (Echo || line == null)
                Out.WriteLine(line ?? "");
            return line?.Trim();
        }

        /// <summary>Runs a command line: a command's name, or a (name arg …) call of a LISP function.</summary>
        public static void Execute(string line)
        {
            // A cancel (^C, character 3) at the command prompt has nothing to cancel.
            line = line.Trim().TrimStart((char)3);
            if (line.Length == 0)
                return;
            if (line.StartsWith("("))
            {
                CallLisp(line);
                return;
            }
            HostDocument doc = Current;
            HostCommand cmd = FindCommand(line) ?? FindCommand(line.TrimStart('_', '.'));
            if (cmd == null)
            {
                doc?.Raise("UnknownCommand", line.ToUpperInvariant());
                Out.WriteLine("Unknown command \"" + line.ToUpperInvariant() + "\".");
                return;
            }
            string name = cmd.GlobalName.ToUpperInvariant();
            // The document is locked for write around a command that isn't a session command.
            bool locked = doc != null && (cmd.Flags & CommandFlags.Session) == 0;
            if (locked)
                doc.Locks.Push(WriteLock);
            if (doc != null)
                doc.CommandInProgress = name;
            doc?.Raise("CommandWillStart", name);
            try
            {
                CommandCancelled = false;
                cmd.Invoke();
                doc?.Raise(CommandCancelled ? "CommandCancelled" : "CommandEnded", name);
            }
            catch (CancelledException)
            {
                Out.WriteLine("*Cancel*");
                doc?.Raise("CommandCancelled", name);
            }
            catch (System.Exception ex)
            {
                Out.WriteLine("Command " + name + " failed: " + ex.Message);
                doc?.Raise("CommandFailed", name);
            }
            finally
            {
                if (locked)
                    doc.Locks.Pop();
                if (doc != null)
                    doc.CommandInProgress = "";
                // The pickfirst set goes when a command ends, unless the command keeps it (Redraw).
                if (doc != null && doc.ImpliedSelection.Count > 0 && (cmd.Flags & CommandFlags.Redraw) == 0)
                    doc.SetImpliedSelection(null);
            }
        }

        // The type codes of LISP values in a result buffer.
        private const int LispDouble = 5001, LispInt16 = 5003, LispText = 5005;

        // DocumentLockMode.Write.
        private const int WriteLock = 4;

        private static void CallLisp(string line)
        {
            List<string> parts = Tokenize(line.Trim().TrimStart('(').TrimEnd(')'));
            Current?.Raise("LispWillStart", line);
            if (parts.Count == 0 || !s_lisp.TryGetValue(parts[0], out Func<int> invoke))
            {
                Out.WriteLine("; error: no function definition: " + (parts.Count > 0 ? parts[0].ToUpperInvariant() : ""));
                Current?.Raise("LispCancelled");
                return;
            }
            ResultBuffer args = new ResultBuffer();
            foreach (string token in parts.Skip(1))
            {
                if (token.StartsWith("\""))
                    args.Add(new TypedValue(LispText, token.Trim('"')));
                else if (short.TryParse(token, NumberStyles.Integer, CultureInfo.InvariantCulture, out short i))
                    args.Add(new TypedValue(LispInt16, i));
                else if (double.TryParse(token, NumberStyles.Float, CultureInfo.InvariantCulture, out double d))
                    args.Add(new TypedValue(LispDouble, d));
                else
                    args.Add(new TypedValue(LispText, token));
            }
            LispArguments = args;
            LispResult = null;
            invoke();
            Current?.Raise("LispEnded");
            Out.WriteLine(FormatLisp(LispResult));
        }

        private static List<string> Tokenize(string text)
        {
            List<string> tokens = new List<string>();
            StringBuilder sb = new StringBuilder();
            bool quoted = false;
            foreach (char c in text)
            {
                if (c == '"')
                    quoted = !quoted;
                if (char.IsWhiteSpace(c) && !quoted)
                {
                    if (sb.Length > 0) { tokens.Add(sb.ToString()); sb.Clear(); }
                    continue;
                }
                sb.Append(c);
            }
            if (sb.Length > 0)
                tokens.Add(sb.ToString());
            return tokens;
        }

        private static string FormatLisp(object value)
        {
            switch (value)
            {
                case null: return "nil";
                case string s: return "\"" + s + "\"";
                case double d: return d.ToString("0.0#####", CultureInfo.InvariantCulture);
                case bool b: return b ? "T" : "nil";
                case ResultBuffer rb: return "(" + string.Join(" ", rb.AsArray().Select(tv => FormatLisp(tv.Value))) + ")";
                case IFormattable f: return f.ToString(null, CultureInfo.InvariantCulture);
                default: return value.ToString();
            }
        }

        /// <summary>
        /// Runs what may reach a WPF part of the program. Where WPF can't be loaded (Mono has none),
        /// a class that needs it fails to load: the host says so in one line, naming it, and goes on.
        /// </summary>
        public static void RunWpf(Action action)
        {
            try
            {
                action();
            }
            catch (System.Exception ex) when (Type.GetType(WpfProbe) == null
                && (ex is System.Reflection.TargetInvocationException ? ex.InnerException : ex) is System.Exception e
                && (e is TypeLoadException || e is FileNotFoundException || e is MissingMemberException))
            {
                string part = (e as TypeLoadException)?.TypeName ?? e.TargetSite?.DeclaringType?.FullName ?? "";
                WriteLine(part.Substring(part.LastIndexOf('.') + 1) + " needs WPF, which can't be loaded here.");
            }
        }

        private const string WpfProbe = "System.Windows.UIElement, PresentationCore, Version=4.0.0.0, Culture=neutral, PublicKeyToken=31bf3856ad364e35";

        /// <summary>Reads command lines until QUIT or the end of input, raising Idle between them.</summary>
        public static void Run()
        {
            Quitting = false;
            while (!Quitting)
            {
                RunWpf(() => Idle?.Invoke());
                if (s_lineOpen)
                    WriteLine("");
                string line = ReadLine("Command: ");
                if (line == null)
                    break;
                if (line.Equals("QUIT", StringComparison.OrdinalIgnoreCase) || line.Equals("_QUIT", StringComparison.OrdinalIgnoreCase))
                    Quitting = true;
                else
                    Execute(line);
            }
        }
    }
}
