using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Autodesk.AutoCAD.Internal {
  public sealed partial class ZipExtractor : IDisposable {
    /// <summary>
    /// Native unzip handle. IntPtr.Zero means closed, which makes CloseZip idempotent.
    /// </summary>
    private IntPtr m_pUzFile;
    private string mPassword;
    private ZipExtractor.ZipFileInfo[] mFiles;

    public ZipExtractor(string zipFile, string password) {
      mPassword = password;
      Open(zipFile);
    }
    public ZipExtractor(string zipFile) {
      this.Open(zipFile);
    }

    /// <summary>
    /// The finalizer releases the native handle if Dispose was never called.
    /// </summary>
    ~ZipExtractor() {
      Dispose(false);
    }

    public IEnumerable<ZipExtractor.ZipFileInfo> Files {
      get {
        return this.mFiles;
      }
    }

    // Dispose() calls Dispose(true)
    public void Dispose() {
      Dispose(true);
      // take this object off the finalization queue
      // and prevent finalization code for this object
      // from executing a second time.
      GC.SuppressFinalize(this);
    }

    // Dispose(bool disposing) executes in two distinct scenarios.
    // If disposing equals true, the method has been called directly
    // or indirectly by a user's code.
    // If disposing equals false, the method has been called by the
    // runtime from inside the finalizer.
    // In both cases the zip file handle is closed.
    protected void Dispose(bool disposing) {
      // Only unmanaged state is released, so the same path is correct both from the finalizer and
      // from Dispose.
      CloseZip();
    }

    private void CloseZip() {
      IntPtr pUzFile = m_pUzFile;
      if (pUzFile != IntPtr.Zero) {
        unsafe {
          Module1.unzClose((void*)pUzFile);
        }
        // Cleared after closing so that a later Dispose or the finalizer does not close the handle
        // twice.
        m_pUzFile = IntPtr.Zero;
      }
    }

    public class ZipFileInfo {
      private int mCrc;
      private int mCompressedSize;
      private int mUncompressedSize;
      private string mFilePath;
      private DateTime mLastWriteTime;

      internal ZipFileInfo() {
      }
      public int Crc {
        get {
          return mCrc;
        }
        internal set {
          mCrc = value;
        }
      }
      public int CompressedSize {
        get {
          return mCompressedSize;
        }
        internal set {
          mCompressedSize = value;
        }
      }
      public int UncompressedSize {
        get {
          return mUncompressedSize;
        }
        internal set {
          mUncompressedSize = value;
        }
      }
      public string FilePath {
        get {
          return mFilePath;
        }
        internal set {
          mFilePath = value;
        }
      }
      public DateTime LastWriteTime {
        get {
          return mLastWriteTime;
        }
        internal set {
          mLastWriteTime = value;
        }
      }
      /// <summary>
      /// Zip entries ending in '/' or '\\' are treated as directories. Throws if FilePath is null.
      /// </summary>
      public bool IsDirectory {
        get {
          return mFilePath.EndsWith("/") || mFilePath.EndsWith("\\");
        }
      }
    }
  }
}
