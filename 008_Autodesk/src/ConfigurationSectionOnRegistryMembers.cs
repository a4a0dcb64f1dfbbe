using Autodesk.AutoCAD.ApplicationServices;
using Microsoft.Win32;
using System;
using System.Runtime.InteropServices;

/// <summary>
/// The values and subsections of a section are the values and subkeys of its registry key.
/// </summary>
internal sealed partial class ConfigurationSectionOnRegistry
{
    /// <summary>
    /// Opens the key at path under a predefined hive (0x80000001 is the current user's); unless
    /// readOnly, the key is created when it is missing.
    /// </summary>
    unsafe public ConfigurationSectionOnRegistry(int hive, string path, [MarshalAs(UnmanagedType.U1)] bool readOnly)
        : this(Module.OpenKey(hive, path, readOnly), readOnly)
    {
    }

    private unsafe RegistryKey Key
    {
        get
        {
            RegistryKey key = Module.KeyOf(this.m_hKey);
            if (key == null)
            {
                throw new ObjectDisposedException("ConfigurationSectionOnRegistry");
            }
            return key;
        }
    }

    unsafe public IConfigurationSection CreateSubsection(string name)
    {
        this.throwIfReadOnly();
        return new ConfigurationSectionOnRegistry(Module.HandleOf(this.Key.CreateSubKey(name)), false);
    }

    /// <summary>
    /// Null when there is no such subsection.
    /// </summary>
    unsafe public IConfigurationSection OpenSubsection(string name)
    {
        RegistryKey key = this.Key.OpenSubKey(name, !this.m_readOnly);
        return key == null ? null : new ConfigurationSectionOnRegistry(Module.HandleOf(key), this.m_readOnly);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public bool ContainsSubsection(string name)
    {
        using (RegistryKey key = this.Key.OpenSubKey(name))
        {
            return key != null;
        }
    }

    public void DeleteSubsection(string name)
    {
        this.throwIfReadOnly();
        this.Key.DeleteSubKeyTree(name, false);
    }

    public object ReadProperty(string name, object defaultValue)
    {
        return this.Key.GetValue(name, defaultValue);
    }

    public void WriteProperty(string name, object value)
    {
        this.throwIfReadOnly();
        this.Key.SetValue(name, value);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public bool Contains(string name)
    {
        return this.Key.GetValue(name) != null;
    }

    public void Delete(string name)
    {
        this.throwIfReadOnly();
        this.Key.DeleteValue(name, false);
    }
}
