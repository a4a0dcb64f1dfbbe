/*
 * Wraps a native command piper pointer and forwards calls to Module1. The instance members Send
 * and LayerClose pass the stored pointer along, while every static member forwards queue,
 * layer-count and command-start calls with no instance state. Dispose follows the standard pattern
 * and calls DestroyCommandPiper only on the explicit path.
 */
using System;

namespace Autodesk.AutoCAD.Internal
{
    public partial class CommandPiper : System.IDisposable
    {
        private unsafe AcApCommandPiper* m_pCommandPiper;

        /// <summary>
        /// The native call receives the pointer cast to AcApPiperCub*. GC.KeepAlive keeps this
        /// object reachable until that call returns.
        /// </summary>
        public unsafe void Send()
        {
      Module1.commandPiperSend((AcApPiperCub*) m_pCommandPiper, false);
      System.GC.KeepAlive(this);
    }

    public unsafe void LayerClose()
    {
      Module1.commandPiperLayerClose(m_pCommandPiper);
      System.GC.KeepAlive(this);
    }

    public static unsafe int GetRegenLayers(Autodesk.AutoCAD.DatabaseServices.ObjectIdCollection layerIds)
    {
      // Passes the native array behind the collection directly, so layerIds must not be null.
      IntPtr ptr = layerIds.UnmanagedObject;
      return Module1.getRegenLayers((AcDbObjectIdArray*) ptr.ToPointer());
    }

    public static bool OnCommandEnded()
    {
      return Module1.onCommandEnded();
    }

    public static bool CommandWillStart(int layerMgrCtrlId)
    {
      return Module1.commandWillStart(layerMgrCtrlId);
    }

    public static void CommandsSentButNotStartedClear()
    {
      Module1.commandsSentButNotStartedClear();
    }

    public static void QueueSend()
    {
      Module1.queueSend();
    }

    public static void QueueClear()
    {
      Module1.queueClear();
    }

    public static bool SkipUpdate()
    {
      return Module1.skipUpdate();
    }

    public static int LayerCount
    {
      get
      {
        return Module1.getLayerCount();
      }
      set
      {
        Module1.setLayerCount(value);
      }
    }

    public static int QueueCount
    {
      get
      {
        return (int) Module1.getQueueCount();
      }
    }

    public static int BlockingCommands
    {
      get
      {
        return Module1.getBlockingCommands();
      }
      set
      {
        Module1.setBlockingCommands(value);
      }
    }

    /// <summary>
    /// Only the disposing path releases the piper; a call with false does nothing.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
      if (disposing)
      {
        DestroyCommandPiper();
      }
    }

    public void Dispose()
    {
      this.Dispose(true);
      System.GC.SuppressFinalize(this);
      System.GC.KeepAlive(this);
    }

    /// <summary>
    /// With no explicit values, the members are numbered 0 to 3 in the order they are declared.
    /// </summary>
    public enum VPType : int
    {
      kVPNone,
      kVPCurrent,
      kVPAll,
      kVPAllButCurrent,
    }

    }
}
