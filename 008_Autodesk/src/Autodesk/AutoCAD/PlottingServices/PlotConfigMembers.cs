/*
 * Wraps the host's plot configuration manager and its objects. Each member forwards to an Interop
 * call, either a static manager call or a call on the native object that GetImpObj returns. The
 * manager's lists come back as new wrappers or string collections on each read, and the current
 * device config is wrapped without the wrapper owning it. The two collections enumerate their
 * native items for ICollection.
 */
using System;
using System.Collections;
using System.Collections.Specialized;

namespace Autodesk.AutoCAD.PlottingServices
{
    /// <summary>
    /// The plot devices and plot-style tables the host knows. Both lists are read once and kept until
    /// RefreshList reads them again.
    /// </summary>
    public sealed partial class PlotConfigManager
    {
        /// <summary>
        /// Each read wraps a fresh native device list and passes true, so the wrapper owns that
        /// list; keep the result rather than reading the property inside a loop.
        /// </summary>
        public static unsafe PlotConfigInfoCollection Devices
        {
            get { return new PlotConfigInfoCollection((IntPtr)Interop.AcPlPlotConfigManager_GetDevices(), true); }
        }

        public static unsafe PlotConfig CurrentConfig
        {
            // Passes false: the host keeps owning its current config, so this wrapper does not own
            // it.
            get { return new PlotConfig((IntPtr)Interop.AcPlPlotConfigManager_GetCurrentConfig(), false); }
        }

        public static unsafe PlotConfig SetCurrentConfig(string deviceName)
        {
            // Switches the host's current device to deviceName and wraps the config that comes
            // back, again without owning it.
            return new PlotConfig((IntPtr)Interop.AcPlPlotConfigManager_SetCurrentConfig(deviceName), false);
        }

        public static void RefreshList(RefreshCode refreshCode)
        {
            Interop.AcPlPlotConfigManager_RefreshList(refreshCode);
        }

        /// <summary>The colour-dependent plot-style tables (.ctb) by file name.</summary>
        public static StringCollection ColorDependentPlotStyles
        {
            // The extension string picks the table kind: ".ctb" here and ".stb" for
            // NamedPlotStyles. Each read asks the host again.
            get { return Interop.AcPlPlotConfigManager_GetStyles(".ctb"); }
        }

        /// <summary>The named plot-style tables (.stb) by file name.</summary>
        public static StringCollection NamedPlotStyles
        {
            get { return Interop.AcPlPlotConfigManager_GetStyles(".stb"); }
        }
    }

    /// <summary>A plot device's configuration: its name and file, its paper sizes, and plotting to a file.</summary>
    public sealed partial class PlotConfig
    {
        public unsafe string DeviceName
        {
            get { return Interop.Config(GetImpObj()).Name; }
        }

        public unsafe string FullPath
        {
            get { return Interop.Config(GetImpObj()).FullPath; }
        }

        public unsafe DeviceType DeviceType
        {
            get { return Interop.Config(GetImpObj()).Type; }
        }

        public unsafe bool IsPlotToFile
        {
            get { return Interop.Config(GetImpObj()).ToFile; }
            set { Interop.Config(GetImpObj()).ToFile = value; }
        }

        public unsafe PlotToFileCapability PlotToFileCapability
        {
            get { return Interop.AcPlPlotConfig_GetPlotToFileCapability(GetImpObj()); }
        }

        public string DefaultFileExtension
        {
            get { return Interop.PlotFileExtension; }
        }

        public StringCollection CanonicalMediaNames
        {
            get { return Interop.AcPlPlotConfig_GetMediaNames(); }
        }

        public string GetLocalMediaName(string canonicalName)
        {
            return Interop.AcPlPlotConfig_GetLocalMediaName(canonicalName);
        }

        public MediaBounds GetMediaBounds(string canonicalName)
        {
            return Interop.AcPlPlotConfig_GetMediaBounds(canonicalName);
        }
    }

    public sealed partial class PlotConfigInfo
    {
        public unsafe PlotConfigInfo() : this((IntPtr)acplNewPlotConfigInfo(), true)
        {
        }
    }

    public sealed partial class PlotConfigInfoCollection
    {
        public unsafe int Count
        {
            get { return Interop.SlotCount(GetImpObj()); }
        }

        object ICollection.SyncRoot
        {
            get { return get_SyncRoot(); }
        }

        bool ICollection.IsSynchronized
        {
            get { return get_IsSynchronized(); }
        }

        /// <summary>
        /// Writes each enumerated item at index, index+1 and so on: copying three items at index 2
        /// fills slots 2, 3 and 4. A too-short array makes SetValue throw partway through, after
        /// the earlier slots are already written.
        /// </summary>
        void ICollection.CopyTo(Array array, int index)
        {
            foreach (object item in this)
                array.SetValue(item, index++);
        }
    }
}
