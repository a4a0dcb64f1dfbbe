/*
 * Wraps one installed Impression version, identified by its COM class ID, and answers questions
 * about it by reading the Windows registry and files on disk. The version string comes from the
 * class's ProgID and is what CompareTo orders proxies by. The installation directory comes from
 * the class's LocalServer32 entry; both the installation check and the license check start from
 * it. Registering as default and unregistering run an external register tool from a shared folder,
 * which the registry can redirect, and wait for it to finish. Subclasses override the version,
 * registration and DWG-version hooks.
 */
using Autodesk.AutoCAD.ApplicationServices;
using System;
using System.IO;
using System.Diagnostics;
using System.Runtime.InteropServices;
using Microsoft.Win32;

namespace Autodesk.AutoCAD.AcImpressionUI
{
    /// <summary>
    /// Abstract base for the version-specific proxies. It implements IComparable so lists of
    /// proxies can be sorted by installed version.
    /// </summary>
    public abstract class AImpressionProxy : IComparable<AImpressionProxy>
    {
        private const string mImpressionRegisterFolder = "Autodesk Shared";

        /// <summary>
        /// Matches the unmanaged export named GetLicenseStatus. CheckExpiration binds it at run
        /// time, passing the installation directory and reading back an int status.
        /// </summary>
        private delegate int GetLicenseStatus(string path);

        /// <summary>
        /// Not readonly, because GetVersionID passes it by ref to ProgIDFromCLSID.
        /// </summary>
        private Guid mClassID;
        
        public AImpressionProxy(Guid classID)
        {
            this.mClassID = classID;
        }

        public object GetService()
        {
            return this;
        }
        
        public virtual bool IsOldVersion
        {
            get { return true; }
        }

        public void RegisterToDefault()
        {
            RegisterToDefaultCore();
        }

        public void Unregister()
        {
            UnregisterCore();
        }

        public bool CheckInstallation()
        {
            return CheckInstallation(mClassID);
        }

        public bool CheckExpiration()
        {
            return CheckExpiration(mClassID);
        }

        /// <summary>
        /// A null argument sorts before any proxy. Otherwise both version IDs are parsed as
        /// System.Version and compared numerically, so "2.10" ranks above "2.9", which a plain
        /// string comparison would not do.
        /// </summary>
        public int CompareTo(AImpressionProxy impression)
        {
            if (impression == null)
            {
                return 1;
            }
            return new Version(GetVersionID()).CompareTo(new Version(impression.GetVersionID()));
        }

        /// <summary>
        /// Fixed default for proxies that cannot ask a running Impression object.
        /// ImpressionObject2Proxy starts from this value and replaces it when the COM object
        /// reports its own.
        /// </summary>
        public virtual int GetNewestSupportedDWGVersion()
        {
            return 27;
        }

        /// <summary>
        /// Maps the class ID to its ProgID, then keeps only the part after the last ".R".
        /// Subclasses with no ProgID to parse override this.
        /// </summary>
        protected virtual string GetVersionID()
        {
            string progID;
            OLE32.ProgIDFromCLSID(ref mClassID, out progID);
            string versionID = GetVersionIDFromProgID(progID);
            return versionID;
        }

        protected virtual void RegisterToDefaultCore()
        {
            // Registers this impression version as the default version
            string versionID = GetVersionID();
            // The switches are passed as-is to ImpressionRegister.exe. The version ID picks which
            // installed version is made the default.
            RunRegister("/r /d /v " + versionID);
        }

        protected virtual void UnregisterCore()
        {
            // Unregisters this impression version
            string versionID = GetVersionID();
            // The switches differ from RegisterToDefaultCore only in dropping the default flag.
            RunRegister("/u /v " + versionID);
        }

        /// <summary>
        /// Returns null when the class has no LocalServer32 key. Otherwise it returns the directory
        /// part of the key's default value, the server command line.
        /// </summary>
        private string GetInstallationPath(Guid classID)
        {
            string path = null;
            using (RegistryKey subKey = Registry.ClassesRoot.OpenSubKey(@"CLSID\" + classID.ToString("B") + @"\LocalServer32"))
            {
                if (subKey == null)
                {
                    return path;
                }
                string str = (string)subKey.GetValue(null);

                // The command line may carry an /Automation switch after the executable.
                // Everything from its last occurrence onward is cut, then the surrounding quotes
                // are trimmed. Example: "\"<dir>\\Impression.exe\" /Automation" becomes
                // "<dir>\\Impression.exe", and GetDirectoryName then yields "<dir>".
                int idx = str.LastIndexOf("/Automation");
                if (idx != -1)
                {
                    str = str.Substring(0, idx).Trim();
                }
                str = str.Trim(new char[] { '"' });
                path = Path.GetDirectoryName(str);
            }
            return path;
        }

        private string GetRegisterPath()
        {
            // Registry.GetValue returns null when the key is missing and String.Empty when only
            // the value is missing. IsNullOrEmpty sends both cases to the Common Program
            // Files\Autodesk Shared fallback.
            string registerPath = (string)Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Autodesk\Impression", "RegisterLocation", String.Empty);
            if (string.IsNullOrEmpty(registerPath))
            {
                registerPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles);
                registerPath = Path.Combine(registerPath, mImpressionRegisterFolder);
            }
            return registerPath;
        }

        /// <summary>
        /// Does nothing when ImpressionRegister.exe is absent. When present, it runs hidden and the
        /// caller blocks until it exits, so the registration has finished before any later lookup.
        /// </summary>
        private void RunRegister(string argument)
        {
            string registerPath = GetRegisterPath();
            if (!string.IsNullOrEmpty(registerPath))
            {
                string registerName = Path.Combine(registerPath, "ImpressionRegister.exe");
                if (File.Exists(registerName))
                {
                    ProcessStartInfo startInfo = new ProcessStartInfo(registerName, argument);
                    startInfo.WindowStyle = ProcessWindowStyle.Hidden;
                    Process registerProcess = Process.Start(startInfo);
                    registerProcess.WaitForExit();
                }
            }
        }

        /// <summary>
        /// A class counts as installed only if Impression.exe sits in the directory named by its
        /// LocalServer32 entry. A registry entry alone is not enough.
        /// </summary>
        private bool CheckInstallation(Guid classID)
        {
            bool isInstalled = false;
            string installationPath = GetInstallationPath(classID);
            if (!string.IsNullOrEmpty(installationPath))
            {
                string impressionFileName = Path.Combine(installationPath, "Impression.exe");
                isInstalled = File.Exists(impressionFileName);
            }
            return isInstalled;
        }

        /// <summary>
        /// Starts from "expired" and only clears it on a non-zero license status. Any missing path,
        /// DLL, export or delegate leaves the result true. The DLL is freed on every path taken
        /// after a successful LoadLibrary.
        /// </summary>
        private bool CheckExpiration(Guid classID)
        {
            bool isExpired = true;
            string installationPath = GetInstallationPath(classID);
            if (string.IsNullOrEmpty(installationPath))
            {
                return isExpired;
            }
            string unmanagedUtilitiesFileName = Path.Combine(installationPath, @"bin\UnmanagedUtilities.dll");
            IntPtr moduleHandle = Win32.LoadLibrary(unmanagedUtilitiesFileName);
            if (moduleHandle == IntPtr.Zero)
            {
                return isExpired;
            }
            IntPtr procAddress = Win32.GetProcAddress(moduleHandle, "GetLicenseStatus");
            if (procAddress == IntPtr.Zero)
            {
                Win32.FreeLibrary(moduleHandle);
                return isExpired;
            }
            GetLicenseStatus getLicenseStatus = Marshal.GetDelegateForFunctionPointer(procAddress, typeof(GetLicenseStatus)) as GetLicenseStatus;
            if (getLicenseStatus == null)
            {
                Win32.FreeLibrary(moduleHandle);
                return isExpired;
            }
            // Any non-zero status counts as not expired, and zero counts as expired.
            int licenseStatus = getLicenseStatus(installationPath);
            if (licenseStatus != 0)
            {
                isExpired = false;
            }
            Win32.FreeLibrary(moduleHandle);
            return isExpired;
        }

        /// <summary>
        /// Example: a ProgID ending ".R2.1" gives "2.1". A null or empty ProgID, or one with no
        /// ".R", gives null.
        /// </summary>
        private string GetVersionIDFromProgID(string progID)
        {
            string versionID = null;
            if (!string.IsNullOrEmpty(progID))
            {
                int idx = progID.LastIndexOf(".R");
                if (idx != -1)
                {
                    versionID = progID.Substring(idx + 2);
                }
            }
            return versionID;
        }
    }
}
