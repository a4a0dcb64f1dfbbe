/*
 * Registers AutoCAD test commands and a Lisp function: TESTHELLO greets with the active drawing's
 * name, TESTTHROW throws, TESTMISSING carries a file-existence condition, and TESTADD sums its
 * arguments. TestApplication reports the program's quit and its own termination, and
 * PerDocumentCommands numbers its instances through a shared static counter.
 */
using System;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Runtime;

[assembly: CommandClass(typeof(TestPlugin.PerDocumentCommands))]
[assembly: CommandClass(typeof(TestPlugin.Commands))]

namespace TestPlugin
{
    public class Commands
    {
        [CommandMethod("TESTHELLO")]
        public static void Hello()
        {
            Application.DocumentManager.MdiActiveDocument.Editor.WriteMessage("\nHello from " + Application.DocumentManager.MdiActiveDocument.Name);
        }

        [CommandMethod("TESTTHROW")]
        public static void Throw()
        {
            throw new InvalidOperationException("thrown by TESTTHROW");
        }

        [CommandMethod("TESTMISSING")]
        [FileExistsCondition("NoSuchFile.dll")]
        public static void Missing()
        {
        }

        [LispFunction("TESTADD")]
        public static object Add(ResultBuffer args)
        {
            double sum = 0;
            foreach (TypedValue value in args)
                sum += Convert.ToDouble(value.Value);
            return sum;
        }
    }

    /// <summary>Tells of the program's quit and of its own end.</summary>
    public class TestApplication : IExtensionApplication
    {
        /// <summary>
        /// The null-conditional skips writing when no document is active.
        /// </summary>
        private static void Say(string text) => Application.DocumentManager.MdiActiveDocument?.Editor.WriteMessage("\n" + text + "\n");

        /// <summary>
        /// The handler is subscribed once, when the application is initialised.
        /// </summary>
        public void Initialize() => Application.BeginQuit += (s, e) => Say("begin quit");

        public void Terminate() => Say("TestPlugin terminated");
    }

    public class PerDocumentCommands
    {
        private static int s_created;
        /// <summary>
        /// The initializer runs on each construction, so the first instance gets 1 and the second
        /// 2.
        /// </summary>
        private readonly int m_number = ++s_created;

        /// <summary>
        /// Because the method is not static, AutoCAD runs it on an instance of the class kept per
        /// document, so the number shows which instance answered.
        /// </summary>
        [CommandMethod("TESTINSTANCE")]
        public void Instance()
        {
            Application.DocumentManager.MdiActiveDocument.Editor.WriteMessage("\ninstance " + m_number + " in " + Application.DocumentManager.MdiActiveDocument.Name + "\n");
        }
    }
}
