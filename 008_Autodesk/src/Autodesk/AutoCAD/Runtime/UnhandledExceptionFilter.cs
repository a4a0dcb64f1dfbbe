/*
 * Decides whether an exception came from managed or native code. It also routes unhandled
 * exceptions, from WinForms threads and from the app domain, through CerAndExitIfNeeded and then
 * ShowExceptionDialog. IsManagedException looks first at the exception type, then at the P/Invoke
 * flag of the throwing method, and then at its implementation flags through IsManagedFunction. The
 * WinForms path is active only after HookWinformsThreadException has attached its handler.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Threading;
using System.Windows.Forms;

namespace Autodesk.AutoCAD.Runtime
{
  internal partial class UnhandledExceptionFilter
  {
    /// <summary>
    /// InternalCall or Unmanaged flags mark a native implementation unless the declaring type's
    /// module is named mscorlib.dll. That name is compared case-insensitively with the invariant
    /// culture. Example: an InternalCall method on a type from mscorlib.dll returns true, while the
    /// same flag in another module returns false.
    /// </summary>
    private static bool IsManagedFunction(MethodImplAttributes attrs, Type reflectedType)
    {
      if ((attrs & (MethodImplAttributes.InternalCall | MethodImplAttributes.Unmanaged)) != 0)
      {
        if (reflectedType != null)
          if (reflectedType.Module != null)
            if (reflectedType.Module.Name != null)
              if (string.Compare(reflectedType.Module.Name, "mscorlib.dll", true, System.Globalization.CultureInfo.InvariantCulture) == 0)
                return true;
        return false;
      }
      return true;
    }

    /// <summary>
    /// Determines if an Exception was thrown from managed or unmanaged code.
    /// 
    /// - returns true if the Exception was thrown from managed code or mscorlib.
    /// - returns false if the Exception was thrown from unmanaged code.
    /// </summary>
    internal static bool IsManagedException(System.Exception e)
    {
      // SEH and access-violation exceptions are classed as unmanaged regardless of where they
      // surfaced.
      if (e is System.Runtime.InteropServices.SEHException)
        return false;

      if (e is AccessViolationException)
        return false;

      MethodBase targetSite = e.TargetSite;
      // With no TargetSite there is nothing left to inspect, so the exception is classed as
      // managed.
      if (targetSite != null)
      {
        // A P/Invoke target is native by definition.
        if ((targetSite.Attributes & MethodAttributes.PinvokeImpl) != 0)
          return false;

        MethodInfo mInfo = targetSite as MethodInfo;
        if (mInfo != null)
        {
          if (!IsManagedFunction(mInfo.GetMethodImplementationFlags(), mInfo.ReflectedType))
            return false;
        } else
        {
          ConstructorInfo cInfo = targetSite as ConstructorInfo;
          if (cInfo != null)
          {
            if (!IsManagedFunction(cInfo.GetMethodImplementationFlags(), cInfo.ReflectedType))
              return false;
          }
        }
      }

      return true;
    }

    private static void ThreadExceptionEventHandler(object sender, ThreadExceptionEventArgs e)
    {
      // Windows forms exceptions.
      System.Exception exception = e.Exception;
      // Runs the same two steps, in the same order, as CerOrShowExceptionDialog.
      CerAndExitIfNeeded(exception);
      ShowExceptionDialog(exception);
    }

    public static void HookWinformsThreadException()
    {
      // Must be called for WinForms thread exceptions to reach the handler above.
      Application.ThreadException += new ThreadExceptionEventHandler(ThreadExceptionEventHandler);
    }

    public static void CerOrShowExceptionDialog(System.Exception e)
    {
      CerAndExitIfNeeded(e);
      ShowExceptionDialog(e);
    }

    static public void UnhandledExceptionEventHandler(object sender, UnhandledExceptionEventArgs e)
    {
      // The as cast yields null when the thrown object is not an Exception, and that null is
      // passed on to both steps.
      System.Exception exception = e.ExceptionObject as System.Exception;
      CerAndExitIfNeeded(exception);
      ShowExceptionDialog(exception);
    }
  }
}
