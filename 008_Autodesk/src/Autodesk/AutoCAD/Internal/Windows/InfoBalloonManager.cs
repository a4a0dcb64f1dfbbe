using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Media;

namespace Autodesk.AutoCAD.Internal.Windows
{
  public delegate void ShowInfoBalloonDelegate(object sender, InfoBalloonEventArgs args);

  /// <summary>
  /// One info balloon: its id and application, its title, and either a XAML fragment or a message
  /// with an optional image.
  /// </summary>
  public class InfoBalloonEventArgs : EventArgs
  {
    private string mMessageId;
    private string mAppName;
    private string mTitle;
    private string mXamlFragment;
    private string mMainMessage;
    private string mDetailMessage;
    private Uri mImage;
    // Held as object so that loading this class does not load the imaging library.
    private object mImageSource;

    public InfoBalloonEventArgs(string messageId, string appName, string title, string xamlFragment)
    {
      mMessageId = messageId;
      mAppName = appName;
      mTitle = title;
      mXamlFragment = xamlFragment;
    }

    public string MessageID => mMessageId;

    public string AppName => mAppName;

    public string Title => mTitle;

    public string XamlFragment => mXamlFragment;

    public bool UseXaml
    {
      [return: MarshalAs(UnmanagedType.U1)]
      get { return mXamlFragment != null; }
    }

    public string MainMessage => mMainMessage;

    public string DetailMessage => mDetailMessage;

    public Uri Image => mImage;

    public ImageSource ImageSource => (ImageSource)mImageSource;
  }

  /// <summary>
  /// Hands info balloons to the one that shows them (OnShowInfoBalloon). Balloons asked for while
  /// the application starts are queued until FlushQueue.
  /// </summary>
  public sealed class InfoBalloonManager
  {
    private static InfoBalloonManager mManager;
    private readonly Queue<InfoBalloonEventArgs> mQueue = new Queue<InfoBalloonEventArgs>();
    private bool mQueueing = true;
    private ShowInfoBalloonDelegate mShowInfoBalloon;

    private InfoBalloonManager()
    {
    }

    public static InfoBalloonManager GetManager()
    {
      if (mManager == null)
        mManager = new InfoBalloonManager();
      return mManager;
    }

    public event ShowInfoBalloonDelegate OnShowInfoBalloon
    {
      add { mShowInfoBalloon = (ShowInfoBalloonDelegate)Delegate.Combine(mShowInfoBalloon, value); }
      remove { mShowInfoBalloon = (ShowInfoBalloonDelegate)Delegate.Remove(mShowInfoBalloon, value); }
    }

    public void ShowInfoBalloon(InfoBalloonEventArgs args)
    {
      if (mQueueing)
        mQueue.Enqueue(args);
      else
        mShowInfoBalloon?.Invoke(this, args);
    }

    /// <summary>
    /// Shows the queued balloons in the order they came, and every later one at once.
    /// </summary>
    public void FlushQueue()
    {
      mQueueing = false;
      while (mQueue.Count > 0)
        mShowInfoBalloon?.Invoke(this, mQueue.Dequeue());
    }
  }
}
