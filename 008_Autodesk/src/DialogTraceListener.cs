/*
 * Replaces the default trace listener's assertion handling. Fail builds a message from the text,
 * the detail and a stack trace with file information, and writes it to the debug output. It then
 * breaks into an attached debugger. When no debugger is attached and AssertUiEnabled is true, it
 * shows an Abort/Retry/Ignore box whose default button is Ignore.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Diagnostics;

using System.Windows.Forms;

class DialogTraceListener : DefaultTraceListener
{
  /// <summary>
  /// This holds the trimmed message texts that the user chose to suppress.
  /// </summary>
  private HashSet<string> m_ignored = new HashSet<string>();

  public override void Fail(string message, string detailMessage)
  {
    // Compose the message
    StringBuilder sb = new StringBuilder();
    if (!String.IsNullOrEmpty(message))
      sb.AppendLine(message);
    if (!String.IsNullOrEmpty(detailMessage))
      sb.AppendLine(detailMessage);
    StackTrace trace = new StackTrace(true);
    sb.Append(trace.ToString());
    string composedMessage = sb.ToString();

    //
    // Write message to the debugger
    //
    System.Diagnostics.Debug.Write(composedMessage);

    //
    // Compose the dialog
    //
    if (Debugger.IsAttached)
    {
      Debugger.Break();
    }
    else if(AssertUiEnabled)
    {
      // Limit managed lines in the assertion dialog
      string[] lines = composedMessage.Split('\n');

      if (lines.Length > 20)
      {
        composedMessage = String.Join("\n", lines, 0, 20);
      }

      if (m_ignored.Contains(composedMessage))
        return;

      DialogResult dialogRet;
      dialogRet = MessageBox.Show(composedMessage, ".NET Assertion Failed", MessageBoxButtons.AbortRetryIgnore, MessageBoxIcon.Error, MessageBoxDefaultButton.Button3);
      if (dialogRet == DialogResult.Abort)
      {
        unsafe
        {
          Module1.abort();
        }
      }
      if (dialogRet == DialogResult.Retry)
      {
        if (!System.Diagnostics.Debugger.IsAttached)
        {
          // A debugger is launched first if none is attached, then execution breaks.
          System.Diagnostics.Debugger.Launch();
        }

        System.Diagnostics.Debugger.Break();
      }
      if (dialogRet == DialogResult.Ignore)
      {
        // Holding Shift while choosing Ignore stores the message, so later failures with the same
        // trimmed text return before the dialog.
        if (Control.ModifierKeys == Keys.Shift)
        {
          m_ignored.Add(composedMessage);
        }
      }
    }
  }
}
