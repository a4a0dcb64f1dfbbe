/*
 * Wraps a native data-sync manager for settings synchronization. Each query and command method
 * gets the native pointer through GetImpObj and passes it to the matching native function,
 * returning that function's one-byte bool result. Sync lifecycle notices are exposed as events.
 * Each public Fire method calls a protected raise method, which copies the delegate and invokes it
 * only when there are subscribers. Disposing the wrapper leaves the native manager in place,
 * because DeleteUnmanagedObject does nothing.
 */
using System;
using System.Runtime.InteropServices;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.Internal
{
  public enum DataSyncState
  {
    Idle = 0,
    PendingDownload = 1,
    PendingApplyCloudSettings = 2,
  }

  /// <summary>
  /// Signature shared by every parameterless lifecycle event below.
  /// </summary>
  public delegate void SyncStateChangedEventHandler();

  public enum SyncStatus
  {
    BeginSync = 0,
    Synchronized = 1,
    OutOfSync = 2,
  }

  /// <summary>
  /// Used only by SyncStatusUpdated, which hands the SyncStatus to its handlers.
  /// </summary>
  public delegate void SyncStatusChangedEventHandler(SyncStatus status);

  [Wrapper("AcDataSyncManager")]
  unsafe public class DataSyncManager : DisposableWrapper
  {
    unsafe private CSyncManagerReactorImpl* mManagerReactor;

    /// <summary>
    /// Reinterprets the wrapper's stored pointer as the native manager. Every native call in this
    /// class goes through it, so the wrapper must hold a live pointer before any member is used.
    /// </summary>
    unsafe internal AcDataSyncManager* GetImpObj()
    {
      return (AcDataSyncManager*)UnmanagedObject.ToPointer();
    }

    public DataSyncState State
    {
      get
      {
        return DataSyncState.Idle;
      }
    }

    /// <summary>
    /// U1 marshaling carries the result as a single byte, the size of a native C++ bool.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public bool IsLoggedIn()
    {
      return AcDataSyncManager.isLoggedIn(GetImpObj());
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public bool EnableSync()
    {
      return AcDataSyncManager.enableSync(GetImpObj());
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public bool DisableSync()
    {
      return AcDataSyncManager.disableSync(GetImpObj());
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public bool SyncNow()
    {
      return AcDataSyncManager.syncNow(GetImpObj());
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public bool IsCustomizationDataUpdated()
    {
        return AcDataSyncManager.isCustomizationDataUpdated(GetImpObj());
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public bool IsCustomizationDataAvailableInSyncFolder()
    {
      return AcDataSyncManager.isCustomizationDataAvailableInSyncFolder(GetImpObj());
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public bool IsCustomizationDataAvailableInCloud()
    {
        return AcDataSyncManager.isCustomizationDataAvailableInCloud(GetImpObj());
    }

    public void ViewOnlineAccount()
    {
        AcDataSyncManager.viewOnlineAccount(GetImpObj());
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public bool BackupPreviousSettings()
    {
        // Passes a null pointer as the second native argument; RestorePreviousSettings and
        // LoadCustomSettings do the same.
        return AcDataSyncManager.backupSettings(GetImpObj(), IntPtr.Zero);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public bool RestorePreviousSettings()
    {
        return AcDataSyncManager.restoreSettings(GetImpObj(), IntPtr.Zero);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public bool DeleteBackupSettings()
    {
      return AcDataSyncManager.deleteBackupSettings(GetImpObj());
    }

    public bool IsBackupAvailable
    {
      // The native side is asked on each read, so the value is never cached here.
      [return: MarshalAs(UnmanagedType.U1)]
      get
      {
        return AcDataSyncManager.isBackupAvailable(GetImpObj());
      }
    }

    /// <summary>
    /// Field-like events: a null delegate means no subscribers, and every raise method checks for
    /// that.
    /// </summary>
    public event SyncStateChangedEventHandler LoggedIn;

    protected void raise_LoggedIn()
    {
      // Copying the delegate first means a handler removed on another thread between the null
      // check and the call cannot cause a NullReferenceException.
      SyncStateChangedEventHandler handler = LoggedIn;
      if (handler != null)
      {
        handler();
      }
    }

    public event SyncStateChangedEventHandler LoggedOut;

    protected void raise_LoggedOut()
    {
      SyncStateChangedEventHandler handler = LoggedOut;
      if (handler != null)
      {
        handler();
      }
    }

    public event SyncStateChangedEventHandler UploadBegin;

    protected void raise_UploadBegin()
    {
      SyncStateChangedEventHandler handler = UploadBegin;
      if (handler != null)
      {
        handler();
      }
    }

    public event SyncStateChangedEventHandler UploadEnd;

    protected void raise_UploadEnd()
    {
      SyncStateChangedEventHandler handler = UploadEnd;
      if (handler != null)
      {
        handler();
      }
    }

    public event SyncStateChangedEventHandler DownloadBegin;

    protected void raise_DownloadBegin()
    {
      SyncStateChangedEventHandler handler = DownloadBegin;
      if (handler != null)
      {
        handler();
      }
    }

    public event SyncStateChangedEventHandler DownloadEnd;

    protected void raise_DownloadEnd()
    {
      SyncStateChangedEventHandler handler = DownloadEnd;
      if (handler != null)
      {
        handler();
      }
    }

    public event SyncStateChangedEventHandler SettingsReady;

    protected void raise_SettingsReady()
    {
      SyncStateChangedEventHandler handler = SettingsReady;
      if (handler != null)
      {
        handler();
      }
    }

    public event SyncStateChangedEventHandler SettingsLoaded;

    protected void raise_SettingsLoaded()
    {
      SyncStateChangedEventHandler handler = SettingsLoaded;
      if (handler != null)
      {
        handler();
      }
    }

    public event SyncStateChangedEventHandler ErrorsOccured;

    protected void raise_ErrorsOccured()
    {
      SyncStateChangedEventHandler handler = ErrorsOccured;
      if (handler != null)
      {
        handler();
      }
    }

    public event SyncStatusChangedEventHandler SyncStatusUpdated;

    /// <summary>
    /// Follows the same copy-and-check pattern as the other raise methods and passes the status
    /// through unchanged.
    /// </summary>
    protected void raise_SyncStatusUpdated(SyncStatus value0)
    {
	    SyncStatusChangedEventHandler handler = SyncStatusUpdated;
      if (handler != null)
      {
          handler(value0);
      }
    }

    /// <summary>
    /// C# lets only the declaring class invoke an event, so these public Fire methods are how
    /// outside code raises them.
    /// </summary>
    public void FireLoggedInEvent()
    {
      raise_LoggedIn();
    }

    public void FireLoggedOutEvent()
    {
      raise_LoggedOut();
    }

    public void FireUploadBeginEvent()
    {
        raise_UploadBegin();
    }

    public void FireUploadEndEvent()
    {
        raise_UploadEnd();
    }

    public void FireDownloadBeginEvent()
    {
        raise_DownloadBegin();
    }

    public void FireDownloadEndEvent()
    {
        raise_DownloadEnd();
    }

    public void FireSettingsReadyEvent()
    {
        raise_SettingsReady();
    }

    public void FireSettingsLoadedEvent()
    {
        raise_SettingsLoaded();
    }

    public void FireErrorsOccuredEvent()
    {
        raise_ErrorsOccured();
    }

    public void FireSyncStatusUpdatedEvent(SyncStatus status)
    {
        raise_SyncStatusUpdated(status);
    }

    public void LoadCustomSettings()
    {
        AcDataSyncManager.loadCustomSettings(GetImpObj(), IntPtr.Zero);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public bool SyncSettingsFirstTime()
    {
        // The public name differs from the native function it forwards to; the answer comes
        // straight from that native first-time check.
        return AcDataSyncManager.isSyncSettingsFirstTime(GetImpObj());
    }

    /// <summary>
    /// Static, so this one slot is shared by every instance; it starts as null.
    /// </summary>
    private static DataSyncManager mManager = null;

    /// <summary>
    /// Empty override, so disposing this wrapper never deletes the native manager.
    /// </summary>
    protected override void DeleteUnmanagedObject()
    {
    }
  }
}
