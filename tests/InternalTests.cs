using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Internal;
using Autodesk.AutoCAD.Internal.PreviousInput;
using Autodesk.AutoCAD.Internal.Reactors;
using StandIn;
using Xunit;

namespace Tests
{
    /// <summary>008's internal services that parts call: monitors, event managers, web request bodies, thumbnails, layers.</summary>
    public class InternalTests
    {
        // The command-line monitor of the active document hears an unknown command typed at the
        // command line.
        [Fact]
        public void CommandLineMonitor_HearsAnUnknownCommandTyped()
        {
            HostSession.EnsureStarted();
            CommandLineMonitor monitor = CommandLineMonitorServices.Instance().GetCommandLineMonitor(Application.DocumentManager.MdiActiveDocument);
            List<string> heard = new List<string>();
            InputStringEventHandler handler = (s, e) => heard.Add(e.Value);
            monitor.UnknownCmd += handler;
            try
            {
                HostSession.Run("NOSUCHCOMMAND");
            }
            finally
            {
                monitor.UnknownCmd -= handler;
            }
            Assert.Equal(new[] { "NOSUCHCOMMAND" }, heard);
        }

        // A change of the coordinate system reaches both handlers of the UCS manager; once they
        // are removed, a change reaches none and fails nothing.
        [Fact]
        public void UcsEventManager_FiresToTwoHandlers_AndNoneAfterRemoval()
        {
            HostSession.EnsureStarted();
            int calls = 0;
            UcsEventHandler a = (s, e) => calls++;
            UcsEventHandler b = (s, e) => calls += 10;
            UcsEventManager.instance().UcsChanged += a;
            UcsEventManager.instance().UcsChanged += b;
            HostCore.SetVariable("UCSORG", new Point3d(1, 2, 0));
            Assert.Equal(11, calls);
            UcsEventManager.instance().UcsChanged -= a;
            UcsEventManager.instance().UcsChanged -= b;
            HostCore.SetVariable("UCSORG", new Point3d(0, 0, 0));
            Assert.Equal(11, calls);
        }

        // The body of a request as a listener on this machine receives it, byte for byte.
        private static string ReceivedBody(Action<HttpWebRequest> send)
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            string url = "http://127.0.0.1:" + port + "/upload/";
            using (HttpListener listener = new HttpListener())
            {
                listener.Prefixes.Add(url);
                listener.Start();
                Task<string> received = Task.Run(() =>
                {
                    HttpListenerContext context = listener.GetContext();
                    MemoryStream body = new MemoryStream();
                    context.Request.InputStream.CopyTo(body);
                    context.Response.Close();
                    return Encoding.UTF8.GetString(body.ToArray());
                });
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                request.Method = "POST";
                send(request);
                request.GetResponse().Close();
                Assert.True(received.Wait(10000));
                return received.Result;
            }
        }

        // The multipart body: the boundary line before each part, the part headers, and the
        // closing boundary.
        [Fact]
        public void MultipartRequest_WritesEachPartBetweenBoundaries()
        {
            string body = ReceivedBody(request =>
            {
                WebServiceMultipartRequest multipart = new WebServiceMultipartRequest(request, "XyZ");
                multipart.Parameters["title"] = "Plan";
                multipart.BeginMultipartContent();
                multipart.AddFileContentPart(new MemoryStream(Encoding.UTF8.GetBytes("abc")), "file", "a.txt", "text/plain");
                multipart.EndMultipartContent();
            });
            Assert.Equal(
                "--XyZ\r\nContent-Disposition: form-data; name=\"title\"\r\n\r\nPlan\r\n" +
                "--XyZ\r\nContent-Disposition: form-data;name=\"file\";filename=\"a.txt\"\r\nContent-Type: text/plain\r\nContent-Length: 3\r\n\r\nabc\r\n" +
                "--XyZ--", body);
        }

        // The form body starts with its first key, with no byte-order mark before it.
        [Fact]
        public void PostRequest_WritesTheEncodedPairs()
        {
            string body = ReceivedBody(request =>
            {
                WebServicePostRequest post = new WebServicePostRequest(request);
                post.Parameters["title"] = "Plan A";
                post.UpdateRequestContent();
            });
            Assert.Equal("title=Plan+A", body);
        }

        // Tasks leave the thumbnail queue in the order they came, and one taken out of the middle
        // leaves the others in order. (A describer cannot be loaded under Mono: its
        // onTaskCompleted takes a WPF ImageSource; the tasks here have none.)
        [Fact]
        public void ThumbnailQueue_KeepsTasksInOrder()
        {
            ThumbnailGenerateTaskQueue queue = ThumbnailGenerateTaskQueue.queue();
            queue.queueData().Clear();
            ThumbnailGenerateTask t1 = new ThumbnailGenerateTask(null), t2 = new ThumbnailGenerateTask(null), t3 = new ThumbnailGenerateTask(null);
            queue.queueData().Enqueue(t1);
            queue.queueData().Enqueue(t2);
            queue.queueData().Enqueue(t3);
            Assert.Same(t1, queue.top());
            queue.remove(t2);
            Assert.Equal(new[] { t1, t3 }, queue.queueData().ToArray());
            queue.remove(t1);
            Assert.Same(t3, queue.top());
            queue.remove(t3);
            Assert.True(queue.isEmpty());
            Assert.Null(queue.top());
        }

        // The xref-overrides filter shows only in a drawing with layers of an attached xref.
        [Fact]
        public void LayerUtilities_XrefFilterFollowsTheDrawingsLayers()
        {
            HostSession.EnsureStarted();
            Database db = new Database(true, true);
            Assert.False(LayerUtilities.XrefOverridesFilterVisible(db));
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                LayerTable layers = (LayerTable)tr.GetObject(db.LayerTableId, OpenMode.ForWrite);
                LayerTableRecord xrefLayer = new LayerTableRecord();
                xrefLayer.Name = "Site|Walls";
                layers.Add(xrefLayer);
                tr.AddNewlyCreatedDBObject(xrefLayer, true);
                tr.Commit();
            }
            Assert.True(LayerUtilities.XrefOverridesFilterVisible(db));
        }
    }
}
