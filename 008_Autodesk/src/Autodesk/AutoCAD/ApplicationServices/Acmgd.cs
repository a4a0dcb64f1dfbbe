/*
 * Managed wrappers for application services: a profile configuration manager that opens
 * registry-backed settings sections and raises profile events, a recent-document wrapper, event
 * argument types for long transactions, and a long-transaction manager that raises check-out and
 * check-in events. Both event-raising classes follow one pattern. Each event keeps its own
 * delegate field. The first subscriber triggers reactorAddRef with a bit value unique to that
 * event within the class, and the removal that leaves the list empty triggers reactorRelease with
 * the same value. An internal Fire method invokes the list only when it is not null.
 */
namespace Autodesk.AutoCAD.ApplicationServices
{
  using System;
  using System.Windows;
  using System.Reflection;
  using System.Windows.Forms;
  using System.Windows.Media.Imaging;
  using System.Collections.Generic;
  using Autodesk.AutoCAD.Runtime;
  using Autodesk.AutoCAD.DatabaseServices;
  using Autodesk.AutoCAD.ApplicationServices;
  
  public sealed partial class UserConfigurationManager : MarshalByRefObject
  {
    /// <summary>
    /// Each event has its own backing delegate. Null means no subscribers, and the add and remove
    /// accessors test for null to decide when to call reactorAddRef or reactorRelease.
    /// </summary>
    private ProfileEventHandler          m_pCurrentProfileSavedEvent = null;
    private ProfileEventHandler          m_pCurrentProfileChangingEvent = null;
    private ProfileEventHandler          m_pCurrentProfileSavingEvent = null;
    private ProfileEventHandler          m_pProfileResetEvent = null;
    private ProfileEventHandler          m_pCurrentProfileResetEvent = null;
    private ProfileEventHandler          m_pProfileResettingEvent = null;
    private ProfileEventHandler          m_pCurrentProfileResettingEvent = null;
    private ProfileEventHandler          m_pCurrentProfileChangedEvent = null;
    private ProfileEventHandler          m_pProfileSavingEvent = null;
    private ProfileEventHandler          m_pProfileSavedEvent = null;
    unsafe private CProfileMgrReactorImpl*  m_profileMgrReactor = null;

    #region Constructors

    /// <summary>
    /// Private, so outside code can only get an instance through Create.
    /// </summary>
    private UserConfigurationManager()
    {
    }

    /// <summary>
    /// Internal factory, so code outside this assembly cannot construct the manager.
    /// </summary>
    internal static UserConfigurationManager Create()
    {
      return new UserConfigurationManager();
    }

    #endregion

    #region Methods

    /// <summary>
    /// Opens the section at the product's registry root key itself, not under any profile. All
    /// three Open methods pass the same root handle value and the same false flag, so they differ
    /// only in the subkey path they build.
    /// </summary>
    unsafe public IConfigurationSection OpenGlobalSection()
    {

      return new ConfigurationSectionOnRegistry(unchecked((int)0x80000001),
        Autodesk.AutoCAD.DatabaseServices.HostApplicationServices.Current.RegistryProductRootKey, false);

    }

    /// <summary>
    /// The profile name comes from the CPROFILE system variable and is read once, when this method
    /// runs. Example: root key R and profile Default give the path R\Profiles\Default.
    /// </summary>
    unsafe public IConfigurationSection OpenCurrentProfile()
    {

      return new ConfigurationSectionOnRegistry(unchecked((int)0x80000001),
        Autodesk.AutoCAD.DatabaseServices.HostApplicationServices.Current.RegistryProductRootKey +
        "\\Profiles\\" + (string)Application.GetSystemVariable("CPROFILE"), false
      );
    }

    /// <summary>
    /// A null dialog throws on GetType before any registry path is built.
    /// </summary>
    unsafe public IConfigurationSection OpenDialogSection(Object dialog)
    {

      //Apply the dialog attribute
      Type type = dialog.GetType();
      // The type's full name is the default subkey. For example, a dialog of type
      // Sample.OptionsDialog with no attribute opens
      // R\Profiles\<CPROFILE>\Dialogs\Sample.OptionsDialog.
      string name = type.FullName;
      // Because inherit is false, only an attribute placed directly on the dialog's own type can
      // override the name; one on a base class is ignored. If several are returned, only the first
      // element is used.
      object[] objs = type.GetCustomAttributes(typeof(ConfigurationSectionNameAttribute), false);
      if (objs.Length > 0)
        name = ((ConfigurationSectionNameAttribute)objs[0]).Name;

      // The dialog subkey sits under the current profile's key, so the same dialog type gets a
      // separate section for each profile.
      return new ConfigurationSectionOnRegistry(unchecked((int)0x80000001),
        Autodesk.AutoCAD.DatabaseServices.HostApplicationServices.Current.RegistryProductRootKey +
        "\\Profiles\\" + (string)Application.GetSystemVariable("CPROFILE") + "\\Dialogs\\" + name, false);

    }
    #endregion

    #region Events

    /// <summary>
    /// Uses bit value 32. The ten events of this class each use a distinct power of two from 1 to
    /// 512.
    /// </summary>
    public event ProfileEventHandler CurrentProfileChanging
    {
      add
      {
        // Checked before combining, so only the change from no subscribers to one calls
        // reactorAddRef; adding a second handler adds no further reference.
        if (m_pCurrentProfileChangingEvent == null)
        {
          reactorAddRef(32);
        }
        m_pCurrentProfileChangingEvent = (ProfileEventHandler)MulticastDelegate.Combine(m_pCurrentProfileChangingEvent, value);
      }

      remove
      {
        // The handler is removed first and the field checked afterwards, so reactorRelease runs
        // only when the list is null after removal. Removing a handler that is not in a non-empty
        // list leaves it unchanged and releases nothing.
        m_pCurrentProfileChangingEvent = (ProfileEventHandler)MulticastDelegate.Remove(m_pCurrentProfileChangingEvent, value);
        if (m_pCurrentProfileChangingEvent == null)
        {
          reactorRelease(32);
        }
      }
    }

    /// <summary>
    /// Same add and remove pattern as CurrentProfileChanging, with bit value 1.
    /// </summary>
    public event ProfileEventHandler CurrentProfileChanged
    {
      add
      {
        if (m_pCurrentProfileChangedEvent == null)
        {
          reactorAddRef(1);
        }
        m_pCurrentProfileChangedEvent = (ProfileEventHandler)MulticastDelegate.Combine(m_pCurrentProfileChangedEvent, value);
      }

      remove
      {
        m_pCurrentProfileChangedEvent = (ProfileEventHandler)MulticastDelegate.Remove(m_pCurrentProfileChangedEvent, value);
        if (m_pCurrentProfileChangedEvent == null)
        {
          reactorRelease(1);
        }
      }
    }

    public event ProfileEventHandler CurrentProfileResetting
    {
      add
      {
        if (m_pCurrentProfileResettingEvent == null)
        {
          reactorAddRef(8);
        }
        m_pCurrentProfileResettingEvent = (ProfileEventHandler)MulticastDelegate.Combine(m_pCurrentProfileResettingEvent, value);
      }

      remove
      {
        m_pCurrentProfileResettingEvent = (ProfileEventHandler)MulticastDelegate.Remove(m_pCurrentProfileResettingEvent, value);
        if (m_pCurrentProfileResettingEvent == null)
        {
          reactorRelease(8);
        }
      }
    }

    public event ProfileEventHandler CurrentProfileReset
    {
      add
      {
        if (m_pCurrentProfileResetEvent == null)
        {
          reactorAddRef(2);
        }
        m_pCurrentProfileResetEvent = (ProfileEventHandler)MulticastDelegate.Combine(m_pCurrentProfileResetEvent, value);
      }

      remove
      {
        m_pCurrentProfileResetEvent = (ProfileEventHandler)MulticastDelegate.Remove(m_pCurrentProfileResetEvent, value);
        if (m_pCurrentProfileResetEvent == null)
        {
          reactorRelease(2);
        }
      }
    }

    public event ProfileEventHandler CurrentProfileSaving
    {
      add
      {
        if (m_pCurrentProfileSavingEvent == null)
        {
          reactorAddRef(16);
        }
        m_pCurrentProfileSavingEvent = (ProfileEventHandler)MulticastDelegate.Combine(m_pCurrentProfileSavingEvent, value);
      }

      remove
      {
        m_pCurrentProfileSavingEvent = (ProfileEventHandler)MulticastDelegate.Remove(m_pCurrentProfileSavingEvent, value);
        if (m_pCurrentProfileSavingEvent == null)
        {
          reactorRelease(16);
        }
      }
    }
    public event ProfileEventHandler CurrentProfileSaved
    {
      add
      {
        if (m_pCurrentProfileSavedEvent == null)
        {
          reactorAddRef(4);
        }
        m_pCurrentProfileSavedEvent = (ProfileEventHandler)MulticastDelegate.Combine(m_pCurrentProfileSavedEvent, value);
      }

      remove
      {
        m_pCurrentProfileSavedEvent = (ProfileEventHandler)MulticastDelegate.Remove(m_pCurrentProfileSavedEvent, value);
        if (m_pCurrentProfileSavedEvent == null)
        {
          reactorRelease(4);
        }
      }
    }

    /// <summary>
    /// The events whose names start with Current use bit values 1 to 32. These four use the higher
    /// values 64 to 512.
    /// </summary>
    public event ProfileEventHandler ProfileResetting
    {
      add
      {
        if (m_pProfileResettingEvent == null)
        {
          reactorAddRef(512);
        }
        m_pProfileResettingEvent = (ProfileEventHandler)MulticastDelegate.Combine(m_pProfileResettingEvent, value);
      }

      remove
      {
        m_pProfileResettingEvent = (ProfileEventHandler)MulticastDelegate.Remove(m_pProfileResettingEvent, value);
        if (m_pProfileResettingEvent == null)
        {
          reactorRelease(512);
        }
      }
    }

    public event ProfileEventHandler ProfileReset
    {
      add
      {
        if (m_pProfileResetEvent == null)
        {
          reactorAddRef(64);
        }
        m_pProfileResetEvent = (ProfileEventHandler)MulticastDelegate.Combine(m_pProfileResetEvent, value);
      }

      remove
      {
        m_pProfileResetEvent = (ProfileEventHandler)MulticastDelegate.Remove(m_pProfileResetEvent, value);
        if (m_pProfileResetEvent == null)
        {
          reactorRelease(64);
        }
      }
    }

    public event ProfileEventHandler ProfileSaving
    {
      add
      {
        if (m_pProfileSavingEvent == null)
        {
          reactorAddRef(256);
        }
        m_pProfileSavingEvent = (ProfileEventHandler)MulticastDelegate.Combine(m_pProfileSavingEvent, value);
      }

      remove
      {
        m_pProfileSavingEvent = (ProfileEventHandler)MulticastDelegate.Remove(m_pProfileSavingEvent, value);
        if (m_pProfileSavingEvent == null)
        {
          reactorRelease(256);
        }
      }
    }
    public event ProfileEventHandler ProfileSaved
    {
      add
      {
        if (m_pProfileSavedEvent == null)
        {
          reactorAddRef(128);
        }
        m_pProfileSavedEvent = (ProfileEventHandler)MulticastDelegate.Combine(m_pProfileSavedEvent, value);
      }

      remove
      {
        m_pProfileSavedEvent = (ProfileEventHandler)MulticastDelegate.Remove(m_pProfileSavedEvent, value);
        if (m_pProfileSavedEvent == null)
        {
          reactorRelease(128);
        }
      }
    }

    /// <summary>
    /// Each Fire method raises its event synchronously on the calling thread, with this manager as
    /// sender. An exception thrown by one handler skips the remaining handlers and propagates to
    /// the caller.
    /// </summary>
    internal void FireCurrentProfileSaved(ProfileEventArgs e)
    {
      if (m_pCurrentProfileSavedEvent != null)
      {
        m_pCurrentProfileSavedEvent(this, e);
      }
    }

    internal void FireCurrentProfileChanging(ProfileEventArgs e)
    {
      if (m_pCurrentProfileChangingEvent != null)
      {
        m_pCurrentProfileChangingEvent(this, e);
      }
    }

    internal void FireCurrentProfileSaving(ProfileEventArgs e)
    {
      if (m_pCurrentProfileSavingEvent != null)
      {
        m_pCurrentProfileSavingEvent(this, e);
      }
    }

    internal void FireProfileReset(ProfileEventArgs e)
    {
      if (m_pProfileResetEvent != null)
      {
        m_pProfileResetEvent(this, e);
      }
    }

    internal void FireCurrentProfileReset(ProfileEventArgs e)
    {
      if (m_pCurrentProfileResetEvent != null)
      {
        m_pCurrentProfileResetEvent(this, e);
      }
    }

    internal void FireProfileResetting(ProfileEventArgs e)
    {
      if (m_pProfileResettingEvent != null)
      {
        m_pProfileResettingEvent(this, e);
      }
    }

    internal void FireCurrentProfileResetting(ProfileEventArgs e)
    {
      if (m_pCurrentProfileResettingEvent != null)
      {
        m_pCurrentProfileResettingEvent(this, e);
      }
    }

    internal void FireCurrentProfileChanged(ProfileEventArgs e)
    {
      if (m_pCurrentProfileChangedEvent != null)
      {
        m_pCurrentProfileChangedEvent(this, e);
      }
    }

    internal void FireProfileSaving(ProfileEventArgs e)
    {
      if (m_pProfileSavingEvent != null)
      {
        m_pProfileSavingEvent(this, e);
      }
    }

    internal void FireProfileSaved(ProfileEventArgs e)
    {
      if (m_pProfileSavedEvent != null)
      {
        m_pProfileSavedEvent(this, e);
      }
    }
    #endregion

  }

  /// <summary>
  /// Wrapper object for application services' recent document.
  /// </summary>
  public sealed partial class RecentDocument : Autodesk.AutoCAD.Runtime.DisposableWrapper
  {
    private string m_sPath;
    private string m_sVersion;
    /// <summary>
    /// Typed as ValueType, so reading it back as a concrete value needs an unboxing cast.
    /// </summary>
    private ValueType m_lastOpenedTime;
    private string m_sLastSavedBy;
    private string m_sCurrentlyOpenBy;
    // Held as object so that loading this class does not load the imaging library.
    private object m_preview;

    /// <summary>
    /// Left empty, so disposing this wrapper frees nothing from here.
    /// </summary>
    protected override sealed void DeleteUnmanagedObject()
    {
    }

    /// <summary>
    /// Reinterprets the wrapped handle as the native recent-document type. The pointer is only
    /// meaningful while UnmanagedObject refers to a live native object.
    /// </summary>
    unsafe private AcApRecentDocument* GetImpObj()
    {
      return (AcApRecentDocument*)UnmanagedObject.ToPointer();
    }
  }


  /// <summary>
  ///   Defines basic behaviors of while 
  ///   doing a check-out process post-command
  /// </summary>
  public sealed class CheckingOutEventArgs : EventArgs
  {
    /// <summary>
    /// Both constructor arguments are stored as given, with no null checks.
    /// </summary>
    private ObjectIdCollection m_pObjectIdCollection;
    private LongTransaction m_pLongTransaction;
    /// <summary>
    /// Starts false and can only become true, because no member clears it. Once any handler vetoes,
    /// the flag stays set for later handlers and for whoever reads IsVetoed.
    /// </summary>
    private bool m_veto;

    public CheckingOutEventArgs(LongTransaction longTrans, ObjectIdCollection objCollection)
    {
      m_pObjectIdCollection = objCollection;
      m_pLongTransaction = longTrans;
      m_veto = false;
    }

    /// <summary>
    /// Every handler receives the same args object, so one Veto call is enough to veto for all of
    /// them.
    /// </summary>
    public void Veto()
    {
      m_veto = true;
    }

    public LongTransaction Transaction
    {
      get
      {
        return m_pLongTransaction;
      }
    }

    public ObjectIdCollection CheckOutSet
    {
      get
      {
        return m_pObjectIdCollection;
      }
    }

    /// <summary>
    /// Internal, so handlers can set the veto through Veto, but only code in this assembly can read
    /// it.
    /// </summary>
    internal bool IsVetoed
    {
      get
      {
        return m_veto;
      }
    }
  }

  /// <summary>
  ///   Defines basic behaviors of while 
  ///   doing a long-transaction process post-command
  /// </summary>
  public sealed class LongTransactionEventArgs : EventArgs
  {
    private LongTransaction m_pLongTransaction;

    /// <summary>
    /// Carries only the transaction; CheckingOut uses CheckingOutEventArgs instead, which adds the
    /// check-out set and the veto.
    /// </summary>
    public LongTransactionEventArgs(LongTransaction longTrans)
    {
      m_pLongTransaction = longTrans;
    }

    public LongTransaction Transaction
    {
      get
      {
        return m_pLongTransaction;
      }
    }
  }

  /// <summary>
  ///  The class to provide functionality to manage
  ///  all long transactions used the current AutoCAD session.
  /// </summary>
  [Wrapper("AcApLongTransactionManager")]
  public sealed partial class LongTransactionManager : RXObject
  {
    /// <summary>
    /// The event fields are internal rather than private, so other code in this assembly can reach
    /// them. Their bit values run from 1 (CheckingOut) to 16 (Aborted).
    /// </summary>
    internal unsafe CLongTransactionReactorImpl* m_pLongTransReactor = null;
    internal CheckingOutEventHandler m_pCheckingOutEvent = null;
    internal LongTransactionEventHandler m_pCheckedOutEvent = null;
    internal LongTransactionEventHandler m_pCheckingInEvent = null;
    internal LongTransactionEventHandler m_pCheckedInEvent = null;
    internal LongTransactionEventHandler m_pAbortedEvent = null;


    unsafe internal AcApLongTransactionManager* GetImpObj()
    {
      return (AcApLongTransactionManager*)UnmanagedObject.ToPointer();
    }

    /// <summary>
    /// On the first subscriber this calls reactorAddRef(1), and on the removal that empties the
    /// list it calls reactorRelease(1). The other four events repeat this with 2, 4, 8 and 16.
    /// </summary>
    public event CheckingOutEventHandler CheckingOut
    {
      add
      {
        if (m_pCheckingOutEvent == null)
        {
          reactorAddRef(1);
        }
        m_pCheckingOutEvent = (CheckingOutEventHandler)MulticastDelegate.Combine(m_pCheckingOutEvent, value);
      }

      remove
      {
        m_pCheckingOutEvent = (CheckingOutEventHandler)MulticastDelegate.Remove(m_pCheckingOutEvent, value);
        if (m_pCheckingOutEvent == null)
        {
          reactorRelease(1);
        }
      }
    }

    public event LongTransactionEventHandler CheckedOut
    {
      add
      {
        if (m_pCheckedOutEvent == null)
        {
          reactorAddRef(2);
        }
        m_pCheckedOutEvent = (LongTransactionEventHandler)MulticastDelegate.Combine(m_pCheckedOutEvent, value);
      }

      remove
      {
        m_pCheckedOutEvent = (LongTransactionEventHandler)MulticastDelegate.Remove(m_pCheckedOutEvent, value);
        if (m_pCheckedOutEvent == null)
        {
          reactorRelease(2);
        }
      }
    }

    public event LongTransactionEventHandler CheckingIn
    {
      add
      {
        if (m_pCheckingInEvent == null)
        {
          reactorAddRef(4);
        }
        m_pCheckingInEvent = (LongTransactionEventHandler)MulticastDelegate.Combine(m_pCheckingInEvent, value);
      }

      remove
      {
        m_pCheckingInEvent = (LongTransactionEventHandler)MulticastDelegate.Remove(m_pCheckingInEvent, value);
        if (m_pCheckingInEvent == null)
        {
          reactorRelease(4);
        }
      }
    }

    public event LongTransactionEventHandler CheckedIn
    {
      add
      {
        if (m_pCheckedInEvent == null)
        {
          reactorAddRef(8);
        }
        m_pCheckedInEvent = (LongTransactionEventHandler)MulticastDelegate.Combine(m_pCheckedInEvent, value);
      }

      remove
      {
        m_pCheckedInEvent = (LongTransactionEventHandler)MulticastDelegate.Remove(m_pCheckedInEvent, value);
        if (m_pCheckedInEvent == null)
        {
          reactorRelease(8);
        }
      }
    }

    public event LongTransactionEventHandler Aborted
    {
      add
      {
        if (m_pAbortedEvent == null)
        {
          reactorAddRef(16);
        }
        m_pAbortedEvent = (LongTransactionEventHandler)MulticastDelegate.Combine(m_pAbortedEvent, value);
      }

      remove
      {
        m_pAbortedEvent = (LongTransactionEventHandler)MulticastDelegate.Remove(m_pAbortedEvent, value);
        if (m_pAbortedEvent == null)
        {
          reactorRelease(16);
        }
      }
    }

    /// <summary>
    /// Empty, so disposing the wrapper frees no native object from here.
    /// </summary>
    protected override sealed void DeleteUnmanagedObject()
    {
    }

    /// <summary>
    /// Only this Fire method takes CheckingOutEventArgs. Handlers may call Veto on it, and the flag
    /// stays on that args object after the handlers return.
    /// </summary>
    internal void FireBeginCheckOut(CheckingOutEventArgs e)
    {
      if (m_pCheckingOutEvent != null)
      {
        m_pCheckingOutEvent(this, e);
      }
    }

    internal void FireEndCheckOut(LongTransactionEventArgs e)
    {
      if (m_pCheckedOutEvent != null)
      {
        m_pCheckedOutEvent(this, e);
      }
    }

    internal void FireBeginCheckIn(LongTransactionEventArgs e)
    {
      if (m_pCheckingInEvent != null)
      {
        m_pCheckingInEvent(this, e);
      }
    }

    internal void FireEndCheckIn(LongTransactionEventArgs e)
    {
      if (m_pCheckedInEvent != null)
      {
        m_pCheckedInEvent(this, e);
      }
    }

    internal void FireAbortLongTransaction(LongTransactionEventArgs e)
    {
      if (m_pAbortedEvent != null)
      {
        m_pAbortedEvent(this, e);
      }
    }
  }
}
