/*
 * Wraps an open native registry key as a configuration section that can be marked read-only.
 * `Close` frees the key at most once and nulls the handle, so the explicit `Dispose`,
 * `Dispose(bool)` and the finalizer and destructor methods can all call it safely in sequence.
 * Write operations are expected to call `throwIfReadOnly` first.
 */
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Runtime;
using System;
using System.Runtime.InteropServices;

/// <summary>
/// ConfigurationSection_on_Registry
/// </summary>
internal sealed partial class ConfigurationSectionOnRegistry : IConfigurationSection
{
    /// <summary>
    /// Owned by this object; becomes null once the key has been closed.
    /// </summary>
    private unsafe HKEY__* m_hKey;
    private bool m_readOnly;

    private void throwIfReadOnly()
    {
        if (this.m_readOnly)
        {
            // Guard for mutating operations; reads are allowed whatever the flag says.
            throw new InvalidOperationException("The object is read-only.");
        }
    }

    unsafe public ConfigurationSectionOnRegistry(HKEY__* hKey, [MarshalAs(UnmanagedType.U1)] bool readOnly)
    {
        this.m_hKey = hKey;
        this.m_readOnly = readOnly;
    }

    /// <summary>
    /// IsReadOnly
    /// </summary>
    public bool IsReadOnly
    {
        [return: MarshalAs(UnmanagedType.U1)]
        get
        {
            return this.m_readOnly;
        }
    }

    /// <summary>
    /// Close
    /// </summary>
    unsafe public void Close()
    {
        if (this.m_hKey != null)
        {
            // A nonzero return means the close failed: the last Win32 error is turned into an
            // exception, and the handle is left set because the nulling line is skipped.
            if (Module.RegCloseKey(this.m_hKey) != 0)
            {
                Marshal.ThrowExceptionForHR(Marshal.GetHRForLastWin32Error());
            }
            // Nulling the handle turns any later `Close` into a no-op, so the key is never closed
            // twice.
            this.m_hKey = null;
        }
    }

    private void Finalizer()
    {
        this.Close();
    }

    private void Destructor()
    {
        this.Close();
    }

    /// <summary>
    /// Dispose
    /// </summary>
    /// <param name="a">true when called from Dispose().</param>
    protected void Dispose([MarshalAs(UnmanagedType.U1)] bool a)
    {
        // The argument is ignored; both the explicit and the finalizer paths just close the key.
        Close();
    }

    /// <summary>
    /// Dispose
    /// </summary>
    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }
}
