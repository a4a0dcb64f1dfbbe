/*
 * Builds an application/x-www-form-urlencoded POST body from a dictionary and writes it into an
 * HttpWebRequest. InitRequest creates Parameters up front, so callers can add entries at once.
 * UpdateRequestContent then sets the method and headers and writes the key=value pairs joined by
 * "&".
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Web;

namespace Autodesk.AutoCAD.Internal {
  public class WebServicePostRequest {
    // Create URL encoded params
    private HttpWebRequest mRequest;
    private Dictionary<string, string> mParameters;
    private bool mSkipParameterEncoding;

    public WebServicePostRequest(HttpWebRequest request) {
      InitRequest(request, false);
    }
    public WebServicePostRequest(HttpWebRequest request, bool skipParameterFormatting) {
      InitRequest(request, skipParameterFormatting);
    }
    public HttpWebRequest Request {
      get {
        return mRequest;
      }
    }
    public Dictionary<string, string> Parameters {
      get {
        return mParameters;
      }
    }

    public void UpdateRequestContent() {
      mRequest.Method = HttpMethod.Post.ToString().ToUpperInvariant();
      mRequest.ContentType = "application/x-www-form-urlencoded";
      mRequest.ServicePoint.Expect100Continue = false;

      List<string> keyValuePairs = new List<string>(mParameters.Count);
      foreach (KeyValuePair<string, string> kvp in mParameters) {
        string key = kvp.Key;
        string value;
        if (kvp.Value != null)
          value = kvp.Value;
        else
          value = string.Empty;

        // Unless the constructor flag skips encoding, {"a b": "x&y"} becomes "a+b=x%26y"; with
        // skipping it stays "a b=x&y". A null value gives "key=", and an empty dictionary gives an
        // empty body.
        if (!mSkipParameterEncoding) {
          key = HttpUtility.UrlEncode(key);
          value = HttpUtility.UrlEncode(value);
        }

        keyValuePairs.Add(string.Format("{0}={1}", key, value));
      }
      string request = string.Join("&", keyValuePairs);

      // UTF-8 with no byte-order mark. Because leaveOpen is false, disposing the writer also
      // closes the request stream.
      using (StreamWriter writer = new StreamWriter(mRequest.GetRequestStream(), new System.Text.UTF8Encoding(false), 4096, false)) {
        writer.Write(request);
      }
    }

    private void InitRequest(HttpWebRequest request, bool mSkipUrlEncoding) {
      if (request == null) {
        throw new ArgumentNullException("request");
      }
      mRequest = request;
      mParameters = new Dictionary<string, string>();
      mSkipParameterEncoding = mSkipUrlEncoding;
    }
  }
}
