using System;
using System.Windows.Forms;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.ApplicationServices
{
  /// <summary>
  /// The running program: its documents, system variables, modal dialogs and idle and quit
  /// events. Initialize is called once by Module1.ManagedInit, CleanUp by ManagedTerm.
  /// </summary>
  public sealed partial class Application
  {
    private static DocumentCollection s_documentManager;
    private static UserConfigurationManager s_userConfigurationManager;
    private static int s_modalLevel;

    private Application()
    {
    }

    /// <summary>
    /// Builds the document collection over the native document manager and starts processing the
    /// assemblies that are loaded from now on.
    /// </summary>
    internal static void Initialize()
    {
      s_documentManager = new DocumentCollection();
      ExtensionLoader.Initialize();
      StandIn.HostCore.Idle += OnIdle;
      StandIn.HostCore.SystemVariableChanged += OnSystemVariableChanged;
      StandIn.HostCore.BeginQuit += OnBeginQuit;
    }

    internal static void CleanUp()
    {
      StandIn.HostCore.Idle -= OnIdle;
      StandIn.HostCore.SystemVariableChanged -= OnSystemVariableChanged;
      StandIn.HostCore.BeginQuit -= OnBeginQuit;
      ExtensionLoader.Terminate();
      if (s_documentManager != null)
        s_documentManager.Dispose();
      s_documentManager = null;
    }

    public static DocumentCollection DocumentManager
    {
      get { return s_documentManager; }
    }

    public static UserConfigurationManager UserConfigurationManager
    {
      get
      {
        if (s_userConfigurationManager == null)
          s_userConfigurationManager = UserConfigurationManager.Create();
        return s_userConfigurationManager;
      }
    }

    private static UnmanagedResources s_unmanagedResources;

    /// <summary>
    /// Native resources (selection sets …) that are given back when their wrappers are
    /// collected.
    /// </summary>
    public static UnmanagedResources UnmanagedResources
    {
      get
      {
        if (s_unmanagedResources == null)
          s_unmanagedResources = new UnmanagedResources();
        return s_unmanagedResources;
      }
    }

    /// <summary>
    /// The program's main window.
    /// </summary>
    public static Autodesk.AutoCAD.Windows.Window MainWindow
    {
      get { return Autodesk.AutoCAD.Windows.Window.FromHandle(StandIn.HostCore.MainFrame.Handle); }
    }

    public static event TabbedDialogEventHandler DisplayingOptionDialog;

    /// <summary>
    /// Called when the options dialog opens: the tabs that handlers add go to the dialog.
    /// </summary>
    internal static unsafe void addTabs(CAdUiTabExtensionManager* pTabExtMgr)
    {
      TabbedDialogEventArgs e = new TabbedDialogEventArgs();
      DisplayingOptionDialog?.Invoke(null, e);
      foreach (System.Collections.DictionaryEntry tab in e.TabList)
        pTabExtMgr->AddTab((string)tab.Key, (TabbedDialogExtension)tab.Value);
    }

    public static string Version
    {
      get { return typeof(Application).Assembly.GetName().Version.ToString(); }
    }

    /// <summary>
    /// True while no command, prompt or modal dialog is active.
    /// </summary>
    public static bool IsQuiescent
    {
      get
      {
        StandIn.HostDocument doc = StandIn.HostCore.Current;
        return s_modalLevel == 0 && (doc == null || doc.CommandInProgress.Length == 0);
      }
    }

    public static object GetSystemVariable(string name)
    {
      if (!StandIn.HostCore.HasVariable(name))
        throw new Autodesk.AutoCAD.Runtime.Exception(ErrorStatus.InvalidInput, name);
      return StandIn.HostCore.GetVariable(name);
    }

    public static void SetSystemVariable(string name, object value)
    {
      if (!StandIn.HostCore.HasVariable(name))
        throw new Autodesk.AutoCAD.Runtime.Exception(ErrorStatus.InvalidInput, name);
      SystemVariableChanging?.Invoke(null, new SystemVariableChangingEventArgs(name));
      StandIn.HostCore.SetVariable(name, value);
    }

    public static event SystemVariableChangingEventHandler SystemVariableChanging;

    public static event SystemVariableChangedEventHandler SystemVariableChanged;

    private static void OnSystemVariableChanged(string name)
    {
      SystemVariableChanged?.Invoke(null, new SystemVariableChangedEventArgs(true, name));
    }

    public static event EventHandler Idle;

    private static void OnIdle()
    {
      Idle?.Invoke(null, EventArgs.Empty);
    }

    public static event EventHandler EnterModal;

    public static event EventHandler LeaveModal;

    public static event EventHandler BeginQuit;

    public static event BeginDoubleClickEventHandler BeginDoubleClick;

    public static DialogResult ShowModalDialog(Form formToShow)
    {
      return ShowModalDialog(null, formToShow, true);
    }

    public static DialogResult ShowModalDialog(IWin32Window owner, Form formToShow)
    {
      return ShowModalDialog(owner, formToShow, true);
    }

    /// <summary>
    /// Shows a form modally; EnterModal and LeaveModal are raised around it.
    /// </summary>
    public static DialogResult ShowModalDialog(IWin32Window owner, Form formToShow, bool persistSizeAndPosition)
    {
      s_modalLevel++;
      EnterModal?.Invoke(null, EventArgs.Empty);
      try
      {
        return owner == null ? formToShow.ShowDialog() : formToShow.ShowDialog(owner);
      }
      finally
      {
        s_modalLevel--;
        LeaveModal?.Invoke(null, EventArgs.Empty);
      }
    }

    public static void ShowAlertDialog(string message)
    {
      StandIn.HostCore.WriteLine(message);
    }

    public static void UpdateScreen()
    {
    }

    /// <summary>
    /// Help has no viewer here: the topic asked for is written to the command line.
    /// </summary>
    public static void InvokeHelp(string helpFile, string helpTopic)
    {
      StandIn.HostCore.WriteLine("Help: " + (helpFile ?? "") + (string.IsNullOrEmpty(helpTopic) ? "" : "#" + helpTopic));
    }

    /// <summary>
    /// Called by the host when it quits.
    /// </summary>
    internal static void OnBeginQuit()
    {
      BeginQuit?.Invoke(null, EventArgs.Empty);
    }
  }
}
