using System;
using Autodesk.AutoCAD.DatabaseServices;
using StandIn;

namespace Autodesk.AutoCAD.ApplicationServices
{
  public sealed partial class UserConfigurationManager
  {
    private int m_reactorBits;
    private string m_profileBeforeChange;

    /// <summary>
    /// The profile events come from the native profile manager: a change of the current profile
    /// (CPROFILE) raises CurrentProfileChanging and CurrentProfileChanged while any bit is watched.
    /// </summary>
    private void reactorAddRef(int bit)
    {
      if (m_reactorBits == 0)
      {
        HostCore.SystemVariableChanging += OnVariableChanging;
        HostCore.SystemVariableChanged += OnVariableChanged;
      }
      m_reactorBits |= bit;
    }

    private void reactorRelease(int bit)
    {
      m_reactorBits &= ~bit;
      if (m_reactorBits == 0)
      {
        HostCore.SystemVariableChanging -= OnVariableChanging;
        HostCore.SystemVariableChanged -= OnVariableChanged;
      }
    }

    private void OnVariableChanging(string name)
    {
      if (!string.Equals(name, "CPROFILE", StringComparison.OrdinalIgnoreCase))
        return;
      m_profileBeforeChange = (string)HostCore.GetVariable("CPROFILE");
      FireCurrentProfileChanging(new ProfileEventArgs(m_profileBeforeChange));
    }

    private void OnVariableChanged(string name)
    {
      if (string.Equals(name, "CPROFILE", StringComparison.OrdinalIgnoreCase))
        FireCurrentProfileChanged(new ProfileEventArgs((string)HostCore.GetVariable("CPROFILE")));
    }
  }

  public sealed partial class LongTransactionManager
  {
    private int m_reactorBits;

    /// <summary>
    /// Long transactions (reference edit check-outs) are not made by the stand-in core, so the
    /// reactor only keeps count of the events watched.
    /// </summary>
    private void reactorAddRef(int bit)
    {
      m_reactorBits |= bit;
    }

    private void reactorRelease(int bit)
    {
      m_reactorBits &= ~bit;
    }
  }

  public sealed partial class TransactionManager
  {
    /// <summary>
    /// Graphics are drawn by no display here; queued graphics are simply let go.
    /// </summary>
    public void FlushGraphics()
    {
    }
  }

  public sealed partial class XrefFileLock
  {
    /// <summary>
    /// Gives up the lock on the xref's file; with bReload the xref is read again.
    /// </summary>
    public void ReleaseFile(bool bSkipSaveback, bool bReload)
    {
      IDisposable fileLock = Native.Get(UnmanagedObject) as IDisposable;
      if (fileLock != null)
        fileLock.Dispose();
      if (bReload)
        ReloadFile(-1);
    }

    public void ReloadFile(int index)
    {
    }

    public static void ReloadFile(ObjectIdCollection blocks, int index)
    {
    }
  }
}
