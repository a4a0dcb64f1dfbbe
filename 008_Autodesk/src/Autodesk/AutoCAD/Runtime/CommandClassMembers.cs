using System;
using System.Collections.Generic;
using System.Reflection;
using System.Resources;
using StandIn;

namespace Autodesk.AutoCAD.Runtime
{
  internal partial class CommandClass
  {
    /// <summary>
    /// Registers a [CommandMethod] or [LispFunction] method with the native command table, unless
    /// one of its conditions (FileExistsCondition …) is false. Returns whether it was registered.
    /// </summary>
    internal unsafe bool AddCommand(ICommandLineCallable callable, MethodInfo method)
    {
      foreach (object attribute in method.GetCustomAttributes(false))
      {
        ICondition condition = attribute as ICondition;
        if (condition != null && !condition.Evaluate())
          return false;
      }

      bool lisp = callable is LispFunctionAttribute;
      string globalName = callable.GlobalName;
      string localName = LocalName(callable.LocalizedNameId, method) ?? globalName;
      CommandThunk thunk = new CommandThunk(this, globalName, localName, method, lisp);
      m_commandThunks.Add(thunk);
      if (lisp)
      {
        HostCore.DefineLisp(globalName, new IntPtr(thunk.GetFunctionAddress()));
      }
      else
      {
        string group = callable.GroupName ?? method.DeclaringType.Assembly.GetName().Name;
        if (!m_commandGroups.Contains(group))
          m_commandGroups.Add(group);
        HostCore.AddCommand(group, globalName, localName, callable.Flags, new IntPtr(thunk.GetFunctionAddress()));
      }
      return true;
    }

    /// <summary>
    /// A localized name is looked up in the resources that belong to the declaring class.
    /// </summary>
    private static string LocalName(string localizedNameId, MethodInfo method)
    {
      if (string.IsNullOrEmpty(localizedNameId))
        return null;
      try
      {
        return new ResourceManager(method.DeclaringType).GetString(localizedNameId);
      }
      catch (MissingManifestResourceException)
      {
        return null;
      }
    }

    /// <summary>
    /// Removes this class's commands and LISP functions from the native tables.
    /// </summary>
    private void flsCommand()
    {
      foreach (CommandThunk thunk in m_commandThunks)
      {
        if (thunk.GetFuncNo() >= 0)
          HostCore.UndefineLisp(thunk.GetGlobalName());
      }
      foreach (string group in m_commandGroups)
        HostCore.RemoveGroup(group);
      m_commandThunks.Clear();
      m_commandGroups.Clear();
    }

    /// <summary>
    /// LISP functions are defined per document, so they are defined again when asked.
    /// </summary>
    internal unsafe void ReDefunEx()
    {
      foreach (CommandThunk thunk in m_commandThunks)
      {
        if (thunk.GetFuncNo() >= 0)
          HostCore.DefineLisp(thunk.GetGlobalName(), new IntPtr(thunk.GetFunctionAddress()));
      }
    }

    /// <summary>
    /// Calls the method on the target (null for a static method). A LISP function gets the typed
    /// arguments and its return value goes back to the caller. An exception thrown by the method
    /// goes to the exception dialog instead of back through the native caller.
    /// </summary>
    protected internal void InvokeWorkerWithExceptionFilter(MethodInfo mi, object target, bool bLispFunction)
    {
      try
      {
        if (bLispFunction)
          HostCore.LispResult = mi.Invoke(target, mi.GetParameters().Length == 0 ? null : new object[] { HostCore.LispArguments });
        else
          mi.Invoke(target, null);
      }
      catch (TargetInvocationException ex)
      {
        UnhandledExceptionFilter.CerOrShowExceptionDialog(ex.InnerException ?? ex);
      }
    }

    protected partial class CommandThunk
    {
      private int InvokeLisp()
      {
        try
        {
          m_pCommandClass.Invoke(m_method, true /* bLispFunction */);
        }
        catch (System.Exception ex)
        {
          UnhandledExceptionFilter.ShowExceptionDialog(ex);
        }
        return 1;
      }
    }
  }

  internal partial class UnhandledExceptionFilter
  {
    /// <summary>
    /// The program has no main window here, so the exception's report goes to the command line,
    /// and the command line goes on.
    /// </summary>
    public static void ShowExceptionDialog(System.Exception e)
    {
      if (e == null)
        return;
      HostCore.WriteLine("Unhandled exception: " + e.GetType().FullName + ": " + e.Message);
      HostCore.WriteLine(e.StackTrace ?? "");
    }

    /// <summary>
    /// An exception from native code leaves the process in an unknown state: it is reported and
    /// the process ends.
    /// </summary>
    private static void CerAndExitIfNeeded(System.Exception e)
    {
      if (e == null || IsManagedException(e))
        return;
      ShowExceptionDialog(e);
      Environment.FailFast(e.Message, e);
    }
  }

  public sealed partial class FileExistsConditionAttribute
  {
    /// <summary>
    /// True when the file lies in the program's folder, or at the path given.
    /// </summary>
    public bool Evaluate()
    {
      return System.IO.File.Exists(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, m_fileName));
    }
  }
}
