using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using StandIn;
using Xunit;
using Application = Autodesk.AutoCAD.ApplicationServices.Application;

namespace Tests
{
    /// <summary>008's native glue: Module1's entry points as the stand-in core calls them.</summary>
    public class NativeGlueTests
    {
        public NativeGlueTests()
        {
            HostSession.EnsureStarted();
        }

        // Each time the command line falls idle the ribbon's data is told to refresh; the block
        // editor's part of it only while a block is being edited.
        [Fact]
        public void IdleRefreshesTheBlockEditorsRibbonData_OnlyInTheBlockEditor()
        {
            int notified = 0;
            PropertyChangedEventHandler handler = (s, e) => notified++;
            Application.UIBindings.BlockEditor.PropertyChanged += handler;
            try
            {
                HostSession.Run();
                Assert.Equal(0, notified);
                HostCore.SetVariable("BLOCKEDITOR", (short)1);
                HostSession.Run();
                Assert.NotEqual(0, notified);
            }
            finally
            {
                HostCore.SetVariable("BLOCKEDITOR", (short)0);
                Application.UIBindings.BlockEditor.PropertyChanged -= handler;
            }
        }

        // The document manager's notices of a closing drawing reach DocumentCollection's events.
        [Fact]
        public void ClosingADrawingRaisesTheDocumentCollectionsEvents()
        {
            HostSession.Run("NEW");
            DocumentCollection documents = Application.DocumentManager;
            string name = documents.MdiActiveDocument.Name;
            List<string> heard = new List<string>();
            DocumentCollectionEventHandler toBeDestroyed = (s, e) => heard.Add("to be destroyed " + e.Document.Name);
            DocumentDestroyedEventHandler destroyed = (s, e) => heard.Add("destroyed " + e.FileName);
            documents.DocumentToBeDestroyed += toBeDestroyed;
            documents.DocumentDestroyed += destroyed;
            try
            {
                HostSession.Run("CLOSE");
            }
            finally
            {
                documents.DocumentToBeDestroyed -= toBeDestroyed;
                documents.DocumentDestroyed -= destroyed;
            }
            Assert.Equal(new[] { "to be destroyed " + name, "destroyed " + name }, heard);
        }

        // IMAGEATTACH is the host's command whose managed half lives in AcUnderlay.dll: the file
        // asked for is attached as an image at the point, scale and rotation typed.
        [Fact]
        public void ImageAttachAttachesTheFileThroughTheUnderlayPart()
        {
            string file = Path.Combine(Path.GetTempPath(), "imageattach.png");
            using (Bitmap bitmap = new Bitmap(4, 2))
                bitmap.Save(file, ImageFormat.Png);
            HostSession.Run("NEW", "IMAGEATTACH", file, "1,2", "3", "0");
            Database db = Application.DocumentManager.MdiActiveDocument.Database;
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                BlockTableRecord space = (BlockTableRecord)tr.GetObject(db.CurrentSpaceId, OpenMode.ForRead);
                RasterImage image = space.Cast<ObjectId>().Select(id => tr.GetObject(id, OpenMode.ForRead)).OfType<RasterImage>().Single();
                Assert.Equal(file, ((RasterImageDef)tr.GetObject(image.ImageDefId, OpenMode.ForRead)).SourceFileName);
                Assert.Equal(1.0, image.Orientation.Origin.X, 6);
                Assert.Equal(3.0, image.Orientation.Xaxis.Length, 6);
            }
        }
    }
}
