/*
 * Turns typed text into a throttled search. Execute ignores calls made within 500 ms of the last
 * accepted one. It takes the text from a TextValue property or from the parameter itself,
 * URL-encodes it, and queues Seek on the current dispatcher.
 */
using System;
using System.IO.Compression;
using System.Web;
using System.Web.UI;
using System.Xml.Xsl;

using System.Windows.Threading;

namespace Autodesk.AutoCAD.Windows.Data
{
  public partial class ContentSearchCommand : IPECommandBase
  {
    /// <summary>
    /// Starting at int.MinValue lets the first call pass the 500 ms check for usual tick counts.
    /// </summary>
    int mnLastExecutedTime = int.MinValue;

    public ContentSearchCommand()
      : base(false)
    {
    }

    public override void Execute(object parameter)
    {
      int nNow = Environment.TickCount;

      // Limit the frequency of inputs sent.  500ms allows a short pause.
      if (nNow >= (mnLastExecutedTime + 500))
      {
        mnLastExecutedTime = nNow;

        System.ComponentModel.PropertyDescriptor pd =
                System.ComponentModel.TypeDescriptor.
                GetProperties(parameter).Find("TextValue", true);
        string strSearch;
        if (pd != null)
        {
          // The as cast yields null for a non-string value, and then nothing is sent, though the
          // timestamp has already moved.
          strSearch = pd.GetValue(parameter) as string;
        }
        else
        {
          strSearch = parameter as string;
        }
        if (!string.IsNullOrEmpty(strSearch))
        {
          strSearch = HttpUtility.UrlEncode(strSearch);

          Dispatcher.CurrentDispatcher.BeginInvoke(
              (Action<string>)Seek, strSearch);
        }
      }
    }
  }
}
