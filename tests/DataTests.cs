/*
 * Tests the ribbon's data bindings against a running host session. The cases cover a system
 * variable item kept in step in both directions, a culture-aware enum converter, the render
 * engine's private size parser reached by reflection, in-place text editor commands on an MText,
 * and change events from the layer collection and the editor state. All of it goes through the
 * static Application.UIBindings and HostCore, so the tests share one host. xUnit builds a new
 * instance of the class for each test, and the constructor makes sure the host is started each
 * time.
 */
using System.ComponentModel;
using System.Linq;
using System.Globalization;
using System.Reflection;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Windows.Data;
using StandIn;
using Xunit;
using InplaceTextEditor = Autodesk.AutoCAD.ApplicationServices.InplaceTextEditor;

namespace Tests
{
    /// <summary>
    /// The ribbon's data (Windows.Data) where it is not WPF: a system variable item, the numbering
    /// converter, the render size text, and the in-place text editor's commands on an MText.
    /// </summary>
    public class DataTests
    {
        public DataTests()
        {
            HostSession.EnsureStarted();
        }

        [Fact]
        public void SystemVariableItemFollowsTheHost()
        {
            // The variable is set before the item is fetched, so the test starts from a known
            // value.
            HostCore.SetVariable("TEXTSIZE", 2.5);
            SystemVariable item = Application.UIBindings.SystemVariables["textsize"];
            string changed = null;
            item.PropertyChanged += (s, e) => changed = e.PropertyName;

            // A change made on the host side reaches the item as a PropertyChanged for "Value".
            HostCore.SetVariable("TEXTSIZE", 4.0);
            Assert.Equal("Value", changed);
            Assert.Equal(4.0, item.Value);

            // Writing the item writes the host variable. The lookup ignores case and returns the
            // same item instance each time.
            item.Value = 6.0;
            Assert.Equal(6.0, HostCore.GetVariable("TEXTSIZE"));
            Assert.Same(item, Application.UIBindings.SystemVariables["TEXTSIZE"]);
        }

        [Fact]
        public void NumberingConverterNamesEachTypeAndReadsItBack()
        {
            var converter = new IPENumberingTypeEnumConverter(typeof(IPENumberingType));
            CultureInfo english = CultureInfo.GetCultureInfo("en-US");

            // With en-US, the converter produces display text and parses it back regardless of
            // letter case. With the invariant culture, it uses the enum member names both ways.
            Assert.Equal("Bulleted", converter.ConvertTo(null, english, IPENumberingType.NumberingBullet, typeof(string)));
            Assert.Equal(IPENumberingType.NumberingLetterLower, converter.ConvertFrom(null, english, "lettered, LOWER case"));
            Assert.Equal("NumberingNumber", converter.ConvertTo(null, CultureInfo.InvariantCulture, IPENumberingType.NumberingNumber, typeof(string)));
            Assert.Equal(IPENumberingType.NumberingOff, converter.ConvertFrom(null, CultureInfo.InvariantCulture, "NumberingOff"));
        }

        [Fact]
        public void RenderSizeTextGivesWidthAndHeight()
        {
            RenderEngine engine = Application.UIBindings.RenderEngine;
            // ParseRenderSize is private and hands its width and height back through its two int
            // parameters, so Invoke writes them into args[1] and args[2].
            MethodInfo parse = typeof(RenderEngine).GetMethod("ParseRenderSize", BindingFlags.Instance | BindingFlags.NonPublic);
            object[] args = { "1024 x 768", 1, 1 };
            parse.Invoke(engine, args);
            Assert.Equal(1024, args[1]);
            Assert.Equal(768, args[2]);

            args = new object[] { "", 1, 1 };
            // An empty string yields 0 and 0, replacing the 1s that were passed in.
            parse.Invoke(engine, args);
            Assert.Equal(0, args[1]);
            Assert.Equal(0, args[2]);
            Assert.Contains("800 x 600", engine.PredefinedOutputSizes);
        }

        [Fact]
        public void EditorCommandsChangeTheEditedText()
        {
            var text = new MText { Contents = "Hello world" };
            // SelectAll makes the whole contents the selection, which is why Cut leaves an empty
            // string.
            using (var settings = new InplaceTextEditorSettings { Flags = InplaceTextEditorSettings.EditFlags.SelectAll })
                InplaceTextEditor.Invoke(text, settings);
            Assert.True(Application.UIBindings.InplaceTextEditor.IsActive);

            InplaceTextEditor editor = InplaceTextEditor.Current;
            Assert.True(editor.CanCut);
            editor.Cut();
            Assert.Equal("", text.Contents);
            // Two pastes append the cut text twice. Undo takes back only the last paste, and Redo
            // repeats it.
            editor.Paste();
            editor.Paste();
            Assert.Equal("Hello worldHello world", text.Contents);
            editor.Undo();
            Assert.Equal("Hello world", text.Contents);
            editor.Redo();
            Assert.Equal("Hello worldHello world", text.Contents);

            // The ribbon's commands: the attachment point from the menu's parameter, then undo.
            new AttachmentPointCommand().Execute(new { CommandParameter = (int)AttachmentPoint.MiddleCenter });
            // The command was given an anonymous object whose CommandParameter carries the
            // attachment point as an int, and the MText took that point.
            Assert.Equal(AttachmentPoint.MiddleCenter, text.Attachment);
            // Undo returns the attachment to TopLeft, the value the MText had before the command.
            new UndoCommand().Execute(null);
            Assert.Equal(AttachmentPoint.TopLeft, text.Attachment);
            new StaticColumnsCommand().Execute(new { CommandParameter = 208 });
            Assert.Equal(ColumnType.StaticColumns, text.ColumnType);
            Assert.Equal(2, text.ColumnCount);
        }

        [Fact]
        public void UppercaseChangesTheSelectedText()
        {
            // The input lines are the command, the text, the word to select and the option. Only
            // the selected word changes case in the transcript.
            Assert.Contains("text Hello WORLD (editing)", HostSession.Run("TESTIPE", "Hello world", "world", "Uppercase"));
        }

        [Fact]
        public void LayerItemsFollowTheDrawing()
        {
            DataItemCollection layers = Application.UIBindings.Collections["layer"];
            // Looking up "layer" in Collections returns the same collection object as the Layers
            // property.
            Assert.Same(layers, Application.UIBindings.Collections.Layers);
            Assert.Contains(layers, item => ((INamedValue)item).Name == "0");
            bool reset = false;
            layers.CollectionChanged += (s, e) => reset = true;

            Database db = Application.DocumentManager.MdiActiveDocument.Database;
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                var table = (LayerTable)tr.GetObject(db.LayerTableId, OpenMode.ForWrite);
                var layer = new LayerTableRecord { Name = "Walls" };
                table.Add(layer);
                tr.AddNewlyCreatedDBObject(layer, true);
                tr.Commit();
            }
            // Run with no input lines comes between the commit and the checks. The reset and the
            // new Walls item are only looked for after it.
            HostSession.Run();
            Assert.True(reset);
            // Each item is both INamedValue and IDataItem. Its value is the layer record itself,
            // carrying the same ObjectId as the item.
            IDataItem walls = (IDataItem)layers.Cast<INamedValue>().Single(item => item.Name == "Walls");
            Assert.IsType<LayerTableRecord>(((INamedValue)walls).Value);
            Assert.Equal(walls.ObjectId, ((LayerTableRecord)((INamedValue)walls).Value).ObjectId);
        }

        [Fact]
        public void TextEditorTellsTheRibbonWhenTheEditorChanges()
        {
            var changed = new System.Collections.Generic.List<string>();
            PropertyChangedEventHandler handler = (s, e) => changed.Add(e.PropertyName);
            Application.UIBindings.InplaceTextEditor.PropertyChanged += handler;
            try
            {
                using (var settings = new InplaceTextEditorSettings())
                    InplaceTextEditor.Invoke(new MText { Contents = "x" }, settings);
                HostSession.Run();
                Assert.Contains("IsActive", changed);
            }
            finally
            {
                // UIBindings is static and outlives the test. The handler is removed in finally,
                // because left attached it would keep adding to this list in later tests.
                Application.UIBindings.InplaceTextEditor.PropertyChanged -= handler;
            }
        }
    }
}
