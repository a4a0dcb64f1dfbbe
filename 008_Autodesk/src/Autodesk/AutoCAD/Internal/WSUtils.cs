/*
 * Builds an HttpClientHandler that routes requests through a credentialed proxy, using the user,
 * password, host and port that GetProxyAuthentication gives back for a URI.
 */
using System;
using System.Net.Http;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.GraphicsInterface;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.ApplicationServices;
using System.Windows.Forms;

namespace Autodesk.AutoCAD.Internal {
    public partial class WSUtils
    {
      public enum Server
      {
        ProductionServer = 0,
        StagingServer,
        DevelopmentServer
      }
      /// <summary>
      /// Returns null, not a handler without a proxy, unless all four strings come back non-empty,
      /// so callers must handle null. int.Parse turns a port of "8080" into 8080, while a port such
      /// as "80a" makes it throw FormatException.
      /// </summary>
      public static HttpClientHandler CreateHttpClientProxyHandler(String uri)
      {
        HttpClientHandler httpHandler = null;
        string user = null, password = null, host = null, port = null;
        GetProxyAuthentication(uri, ref user, ref password, ref host, ref port);
        if (!string.IsNullOrEmpty(user) && !string.IsNullOrEmpty(password) && !string.IsNullOrEmpty(host) && !string.IsNullOrEmpty(port))
        {
          System.Net.WebProxy proxy = new System.Net.WebProxy(host, int.Parse(port));
          proxy.Credentials = new System.Net.NetworkCredential(user, password);
          httpHandler = new HttpClientHandler();
          httpHandler.Proxy = proxy;
        }
        return httpHandler;
      }
    }
}
