/*
 * Types command-line input into the shared HostSession and checks the printed output. The tests
 * cover the test plug-in's commands and Lisp function, unknown names, an exception thrown inside a
 * command, the order of events on QUIT, and command-class instances per document.
 */
using System.Linq;
using Xunit;

namespace Tests
{
    /// <summary>The program's start and its command line, with the test plug-in loaded as a part.</summary>
    public class StartTests
    {
        [Fact]
        public void TypedNameRunsItsCommand_UnknownNameIsReported_QuitEnds()
        {
            string output = HostSession.Run("TESTHELLO", "NOSUCHCOMMAND", "QUIT", "TESTHELLO");
            Assert.Contains("Hello from Drawing", output);
            Assert.Contains("Unknown command \"NOSUCHCOMMAND\"", output);
            // QUIT ends the session before the second TESTHELLO is read, so exactly one line holds
            // a greeting.
            Assert.Equal(1, output.Split('\n').Count(l => l.Contains("Hello from")));
        }

        [Fact]
        public void QuitRaisesBeginQuitThenEndsTheParts()
        {
            // Runs through DocumentsTests.RunProgram with NETLOAD of TestPlugin.dll, not
            // HostSession. The check passes only if "begin quit" is found and "TestPlugin
            // terminated" comes after it; the whole output is the failure message.
            string output = DocumentsTests.RunProgram("NETLOAD", "TestPlugin.dll", "QUIT");
            int quit = output.IndexOf("begin quit");
            Assert.True(quit >= 0 && output.IndexOf("TestPlugin terminated") > quit, output);
        }

        [Fact]
        public void ExceptionInACommandIsReportedAndTheCommandLineGoesOn()
        {
            string output = HostSession.Run("TESTTHROW", "TESTHELLO");
            Assert.Contains("thrown by TESTTHROW", output);
            Assert.Contains("Hello from", output);
        }

        [Fact]
        public void LispFunctionAnswers()
        {
            // 1 + 2 + 3.5 = 6.5, so integer and real arguments are summed together.
            Assert.Contains("6.5", HostSession.Run("(TESTADD 1 2 3.5)"));
        }

        [Fact]
        public void CommandWhoseFileIsMissingIsNotRegistered()
        {
            Assert.Contains("Unknown command \"TESTMISSING\"", HostSession.Run("TESTMISSING"));
        }

        [Fact]
        public void PerDocumentCommandClassHasOneInstancePerDocument()
        {
            string[] lines = HostSession.Run("TESTINSTANCE", "TESTINSTANCE", "NEW", "TESTINSTANCE")
                .Split('\n').Where(l => l.StartsWith("instance ")).ToArray();
            Assert.Equal(3, lines.Length);
            Assert.Equal(lines[0], lines[1]);
            // The third line comes after NEW and must differ from the first in its second and its
            // fourth space-separated word.
            Assert.NotEqual(lines[0].Split(' ')[1], lines[2].Split(' ')[1]);
            Assert.NotEqual(lines[0].Split(' ')[3], lines[2].Split(' ')[3]);
        }
    }
}
