// Stand-in for the host's task dialog library (namespace Autodesk.Windows): task dialogs made in
// code or loaded by name from a definitions resource, shown on the stand-in host's command line.
// A definitions resource ("/Assembly;component/Name.xaml") is read from a loose file Name.xaml or
// Name.xml beside the program (TaskDialogs.xml holds the host's), in a plain XML form of the stand-in's own:
//   <TaskDialogs>
//     <TaskDialog Name="AutoCAD.ChangesNotSaved" WindowTitle="…" MainInstruction="…" Content="… {FileName} …"
//                 Footer="…" CommonButtons="Cancel" DefaultButton="1001">
//       <Button Id="1001" Text="Save and close"/>
//     </TaskDialog>
//   </TaskDialogs>
// "{Key}" in a text is replaced by the named field's value; a link is written <a href="target">text</a>.
// A dialog whose definition is not found shows its name and fields with an OK button.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace Autodesk.Windows
{
    /// <summary>The standard buttons; a button's result is the Win32 dialog result (OK 1, Cancel 2, Retry 4, Yes 6, No 7, Close 8).</summary>
    [Flags]
    public enum TaskDialogCommonButtons { None = 0, Ok = 1, Yes = 2, No = 4, Cancel = 8, Retry = 16, Close = 32 }

    public enum TaskDialogNotification { Created, ButtonClicked, HyperlinkClicked }

    public class TaskDialogCallbackArgs
    {
        internal TaskDialogCallbackArgs(TaskDialogNotification notification, int buttonId, string hyperlink)
        {
            Notification = notification;
            ButtonId = buttonId;
            Hyperlink = hyperlink;
        }

        public TaskDialogNotification Notification { get; }
        public int ButtonId { get; }
        public string Hyperlink { get; }
    }

    /// <summary>A dialog's callback; for a clicked button, true keeps the dialog open.</summary>
    public delegate bool TaskDialogCallback(ActiveTaskDialog taskDialog, TaskDialogCallbackArgs args, object callbackData);

    /// <summary>The task dialog being shown, as its callback receives it.</summary>
    public class ActiveTaskDialog
    {
        internal ActiveTaskDialog() { }
    }

    public class TaskDialog
    {
        private static readonly (TaskDialogCommonButtons Flag, int Id, string Text)[] s_common =
        {
            (TaskDialogCommonButtons.Ok, 1, "OK"), (TaskDialogCommonButtons.Yes, 6, "Yes"), (TaskDialogCommonButtons.No, 7, "No"),
            (TaskDialogCommonButtons.Retry, 4, "Retry"), (TaskDialogCommonButtons.Cancel, 2, "Cancel"), (TaskDialogCommonButtons.Close, 8, "Close"),
        };

        private readonly List<(int Id, string Text)> m_buttons = new List<(int, string)>();
        private int m_defaultButton;

        public static Icon DefaultWindowIcon { get; set; }

        public string WindowTitle { get; set; }
        public string MainInstruction { get; set; }
        public string ContentText { get; set; }
        public string FooterText { get; set; }
        public Icon CustomMainIcon { get; set; }
        public TaskDialogCommonButtons CommonButtons { get; set; }
        public TaskDialogCallback Callback { get; set; }

        /// <summary>A dialog loaded from a definitions resource by name, its fields filled in.</summary>
        public static TaskDialog CreateFromFile(Uri source, string name, Dictionary<string, string> fields)
        {
            TaskDialog dialog = new TaskDialog();
            dialog.Load(source, name, fields);
            return dialog;
        }

        /// <summary>Takes the texts and buttons of the named definition, filled in from the fields.</summary>
        public void Load(Uri source, string name, Dictionary<string, string> fields)
        {
            m_buttons.Clear();
            XElement def = FindDefinition(source, name);
            if (def == null)
            {
                MainInstruction = name;
                ContentText = fields == null ? null : string.Join(Environment.NewLine, fields.Select(f => f.Key + ": " + f.Value));
                CommonButtons = TaskDialogCommonButtons.Ok;
                return;
            }
            string Text(string attribute)
            {
                string text = (string)def.Attribute(attribute);
                if (text != null && fields != null)
                    foreach (var field in fields)
                        text = text.Replace("{" + field.Key + "}", field.Value);
                return text;
            }
            WindowTitle = Text("WindowTitle") ?? WindowTitle;
            MainInstruction = Text("MainInstruction");
            ContentText = Text("Content");
            FooterText = Text("Footer");
            CommonButtons = Enum.TryParse((string)def.Attribute("CommonButtons"), true, out TaskDialogCommonButtons common) ? common : TaskDialogCommonButtons.None;
            foreach (XElement button in def.Elements("Button"))
                m_buttons.Add(((int)button.Attribute("Id"), (string)button.Attribute("Text")));
            m_defaultButton = (int?)def.Attribute("DefaultButton") ?? 0;
        }

        private static XElement FindDefinition(Uri source, string name)
        {
            if (source == null)
                return null;
            string path = source.IsAbsoluteUri ? source.LocalPath : source.OriginalString;
            string file = Path.GetFileName(path.Replace('\\', '/'));
            string[] dirs = { AppDomain.CurrentDomain.BaseDirectory, Path.GetDirectoryName(typeof(TaskDialog).Assembly.Location) };
            foreach (string candidate in dirs.SelectMany(d => new[] { Path.Combine(d, file), Path.Combine(d, Path.ChangeExtension(file, ".xml")) }).Append(path))
            {
                if (!File.Exists(candidate))
                    continue;
                XElement found = XDocument.Load(candidate).Descendants().FirstOrDefault(e => e.Name.LocalName == "TaskDialog"
                    && e.Attributes().Any(a => (a.Name.LocalName == "Name" || a.Name.LocalName == "Key") && a.Value == name));
                if (found != null)
                    return found;
            }
            return null;
        }

        public int Show() => Show(IntPtr.Zero);

        /// <summary>
        /// Shows the dialog on the command line and returns the id of the chosen button. With one
        /// button and no link nothing is asked; otherwise a button is chosen by its text or id, a link
        /// by its text; an empty answer takes the default button, a cancelled one Cancel (or Close).
        /// </summary>
        public int Show(IntPtr owner)
        {
            var buttons = new List<(int Id, string Text)>(m_buttons);
            buttons.AddRange(s_common.Where(c => (CommonButtons & c.Flag) != 0).Select(c => (c.Id, c.Text)));
            if (buttons.Count == 0)
                buttons.Add((1, "OK"));
            var links = new List<(string Target, string Text)>();
            string Plain(string text) => text == null ? null : Regex.Replace(text, "<a\\s+href=\"([^\"]*)\"\\s*>(.*?)</a>", m => { links.Add((m.Groups[1].Value, m.Groups[2].Value)); return m.Groups[2].Value; }, RegexOptions.IgnoreCase);
            foreach (string line in new[] { WindowTitle, Plain(MainInstruction), Plain(ContentText), Plain(FooterText) })
                if (!string.IsNullOrEmpty(line))
                    StandIn.HostCore.WriteLine(line);

            ActiveTaskDialog active = new ActiveTaskDialog();
            Callback?.Invoke(active, new TaskDialogCallbackArgs(TaskDialogNotification.Created, 0, null), null);
            var deflt = buttons.FirstOrDefault(b => b.Id == m_defaultButton);
            if (deflt.Text == null)
                deflt = buttons[0];
            var cancel = buttons.FirstOrDefault(b => b.Id == 2 || b.Id == 8);
            while (true)
            {
                if (buttons.Count == 1 && links.Count == 0)
                    return buttons[0].Id;
                string prompt = "[" + string.Join("/", buttons.Select(b => b.Text).Concat(links.Select(l => l.Text))) + "] <" + deflt.Text + ">: ";
                string answer = StandIn.HostCore.ReadLine(prompt);
                if (answer == null || answer == "*Cancel*")
                    return cancel.Text != null ? cancel.Id : deflt.Id;
                var link = links.FirstOrDefault(l => string.Equals(l.Text, answer, StringComparison.OrdinalIgnoreCase));
                if (link.Text != null)
                {
                    Callback?.Invoke(active, new TaskDialogCallbackArgs(TaskDialogNotification.HyperlinkClicked, 0, link.Target), null);
                    continue;
                }
                var chosen = answer.Length == 0 ? deflt : buttons.FirstOrDefault(b => b.Id.ToString() == answer
                    || b.Text.Replace("&", "").StartsWith(answer, StringComparison.OrdinalIgnoreCase));
                if (chosen.Text == null)
                {
                    StandIn.HostCore.WriteLine("Invalid choice.");
                    continue;
                }
                if (Callback != null && Callback(active, new TaskDialogCallbackArgs(TaskDialogNotification.ButtonClicked, chosen.Id, null), null))
                    continue;
                return chosen.Id;
            }
        }
    }
}
