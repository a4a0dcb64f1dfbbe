using System;

namespace Autodesk.AutoCAD.Internal
{
  /// <summary>
  /// Manages permissions for operations in the block palette.
  /// </summary>
  public partial class BlockPermissionMgr : IDisposable
  {
    /// <summary>
    /// Constructor.
    /// </summary>
    public BlockPermissionMgr()
    {
    }

    private void dispose()
    {
    }

    private static BlockPermissionMgr m_mgdPermissionMgr = null;

    /// <summary>
    /// Returns the singleton per-Application instance of
    /// the BlockPermissionMgr.
    /// </summary>
    /// <returns>
    /// The BlockPermissionMgr singleton.
    /// </returns>
    public static BlockPermissionMgr Instance
    {
      get
      {
        // Lazy creation without locking; two threads reaching this at once can each build an
        // instance and one overwrites the other.
        if (null == m_mgdPermissionMgr) {
          m_mgdPermissionMgr = new BlockPermissionMgr();
        }
        return m_mgdPermissionMgr;
      }
    }

    /// <summary>
    /// Determines if operation is permitted by the BlockPermissionMgr.
    /// </summary>
    public bool IsAuthorized {
      // Evaluated on every read, so callers get a fresh answer rather than a cached one.
      get { return isAuthorized(); }
    }

    #region IDisposable Members

    /// <summary>
    /// Dispose pattern.
    /// </summary>
    /// <param name="disposing">True if explicitly called by users code</param>
    protected virtual void Dispose(bool disposing)
    {
      // Managed cleanup runs only on explicit disposal.
      if (disposing) {
        this.dispose();
      }
    }

    /// <summary>
    /// Calls virtual Dispose, so can Dispose from derived class.
    /// </summary>
    public void Dispose()
    {
      this.Dispose(true);
      // Disposal is already done, so a finalizer from a derived class need not run again.
      GC.SuppressFinalize(this);
    }

    #endregion Dispose Pattern
  }
}
