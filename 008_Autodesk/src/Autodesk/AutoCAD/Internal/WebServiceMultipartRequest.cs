/*
 * Writes a multipart/form-data body straight into an HttpWebRequest's request stream. First fill
 * Parameters. BeginMultipartContent then sets the headers, opens the stream and writes each
 * parameter as its own part. After that, call AddFileContentPart any number of times.
 * EndMultipartContent writes the closing boundary and closes the stream. All text is encoded as
 * UTF-8, and every part begins with the boundary line built once in InitRequest.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Web;

namespace Autodesk.AutoCAD.Internal {
  public class WebServiceMultipartRequest {
    private HttpWebRequest mRequest;
    private System.Text.Encoding mEncoding;
    /// <summary>
    /// Non-null only between BeginMultipartContent and EndMultipartContent; AddFileContentPart
    /// checks it to enforce that order.
    /// </summary>
    private Stream mRequestStream;
    /// <summary>
    /// Raw boundary token, used both in the Content-Type header and in the closing marker.
    /// </summary>
    private string mBoundary;
    /// <summary>
    /// Opening line of every part: for boundary "abc" it is "--abc\r\n".
    /// </summary>
    private string mBoundaryLine;
    private Dictionary<string, string> mParameters;

    // Constructor
    // One boundary per http request unless you want to include multiple forms inside multipart content.
    public WebServiceMultipartRequest(HttpWebRequest request, string boundary) {
      InitRequest(request, boundary);
    }
    public WebServiceMultipartRequest(HttpWebRequest request) {
      InitRequest(request, null);
    }
    public HttpWebRequest Request {
      get {
        return mRequest;
      }
    }
    /// <summary>
    /// Created on first read. Only the entries present when BeginMultipartContent runs are sent,
    /// because parameters are written there and nowhere else.
    /// </summary>
    public Dictionary<string, string> Parameters {
      get {
        if (mParameters == null)
          mParameters = new Dictionary<string, string>();

        return mParameters;
      }
    }
    public void BeginMultipartContent() {
      // Setup request
      mRequest.Timeout = -1;
      mRequest.KeepAlive = true;
      // See http://www.iana.org/assignments/http-authschemes
      // Or http://www.iana.org/assignments/media-types for these values
      mRequest.ContentType = "multipart/form-data; boundary=" + mBoundary;
      // Sends the body without first waiting for a 100-Continue reply from the server.
      mRequest.ServicePoint.Expect100Continue = false;

      // Once the request stream is open, headers such as ContentType can no longer be changed,
      // which is why they are set above.
      mRequestStream = mRequest.GetRequestStream();

      // Write all arguments to the stream       
      if (mParameters != null) {
        foreach (KeyValuePair<string, string> kvp in mParameters) {
          string value;
          // A null value is sent as an empty part, since WriteParameter rejects null.
          if (kvp.Value != null)
            value = kvp.Value;
          else
            value = string.Empty;

          string name = kvp.Key;
          WriteParameter(name, value);
        }
      }
    }
    public void EndMultipartContent() {
      if (mRequestStream != null) {
        // For boundary "abc" this writes "--abc--" with no line break after it.
        string s = string.Format("--{0}--", mBoundary);
        byte[] endBytes = mEncoding.GetBytes(s);

        mRequestStream.Write(endBytes, 0, endBytes.Length);
        // Clearing the field makes later AddFileContentPart calls throw, and a second
        // EndMultipartContent call does nothing.
        mRequestStream.Close();
        mRequestStream = null;
      }
    }
    public void AddFileContentPart(Stream fileStream, string paramName, string fileName, string contentType) {
      if (fileStream == null)
        throw new ArgumentNullException("fileStream");
      if (paramName == null)
        throw new ArgumentNullException("paramName");
      if (fileName == null)
        throw new ArgumentNullException("fileName");
      if (contentType == null)
        throw new ArgumentNullException("contentType");
      // Throws if BeginMultipartContent has not run, or if EndMultipartContent has already closed
      // the stream.
      if (mRequestStream == null)
        throw new InvalidOperationException();

      byte[] temp = mEncoding.GetBytes(mBoundaryLine);
      mRequestStream.Write(temp, 0, temp.Length);

      temp = mEncoding.GetBytes(string.Format("Content-Disposition: form-data;name=\"{0}\";filename=\"{1}\"\r\n", paramName, fileName));
      mRequestStream.Write(temp, 0, temp.Length);

      temp = mEncoding.GetBytes(string.Format("Content-Type: {0}\r\n", contentType));
      mRequestStream.Write(temp, 0, temp.Length);

      // Write the file length if known
      if (fileStream.CanSeek) {
        long length = fileStream.Length;
        temp = mEncoding.GetBytes(string.Format("Content-Length: {0}\r\n", length));
        mRequestStream.Write(temp, 0, temp.Length);
      }

      // Write a line between header and data
      temp = mEncoding.GetBytes("\r\n");
      mRequestStream.Write(temp, 0, temp.Length);

      // Write the file data - note it won't close the stream.      
      byte[] buffer = new byte[4096];
      // Copies in 4096-byte chunks until Read returns 0. An empty stream writes no data but still
      // gets the blank line and the trailing CRLF.
      int count = fileStream.Read(buffer, 0, buffer.Length);
      if (count > 0) {
        do {
          mRequestStream.Write(buffer, 0, count);
          count = fileStream.Read(buffer, 0, buffer.Length);
        } while (count > 0);
      }

      // This CRLF ends the part's data, so the next boundary line starts on its own line.
      temp = mEncoding.GetBytes("\r\n");
      mRequestStream.Write(temp, 0, temp.Length);
    }
    public void AddFileContentPart(Stream fileStream, string name, string fileName) {
      // Same as the four-argument overload with a fixed content type; the null checks on the other
      // arguments still apply.
      AddFileContentPart(fileStream, name, fileName, "application/octetstream");
    }

    /// <summary>
    /// A null or empty boundary is replaced by a run of dashes followed by DateTime.Now.Ticks. The
    /// boundary line is derived here once, and the encoding is fixed to UTF-8.
    /// </summary>
    private void InitRequest(HttpWebRequest request, string boundary) {
      if (request == null) {
        throw new ArgumentNullException("request");
      }
      mRequest = request;

      // Create a unique boundary
      if (string.IsNullOrEmpty(boundary))
        boundary = "------------------" + DateTime.Now.Ticks;

      mBoundary = boundary;
      mBoundaryLine = string.Format("--{0}\r\n", boundary);
      mEncoding = System.Text.Encoding.UTF8;
    }
    /// <summary>
    /// Called only from BeginMultipartContent after the stream is open. For name "k", value "v" and
    /// boundary "abc" it writes "--abc\r\nContent-Disposition: form-data; name=\"k\"\r\n\r\nv\r\n";
    /// the blank line separates the part's header from its value.
    /// </summary>
    private void WriteParameter(string name, string value) {
      if (name == null)
        throw new ArgumentNullException("name");
      if (value == null)
        throw new ArgumentNullException("value");

      byte[] temp = mEncoding.GetBytes(mBoundaryLine);
      mRequestStream.Write(temp, 0, temp.Length);

      temp = mEncoding.GetBytes(string.Format("Content-Disposition: form-data; name=\"{0}\"\r\n", name));
      mRequestStream.Write(temp, 0, temp.Length);

      temp = mEncoding.GetBytes("\r\n");
      mRequestStream.Write(temp, 0, temp.Length);

      temp = mEncoding.GetBytes(value);
      mRequestStream.Write(temp, 0, temp.Length);

      temp = mEncoding.GetBytes("\r\n");
      mRequestStream.Write(temp, 0, temp.Length);
    }
  }
}
