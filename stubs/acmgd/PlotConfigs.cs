// Stand-in for the native plot-config manager behind 008's PlotConfigManager, PlotConfig and
// PlotConfigInfo: the devices are "None", the system's printers and the plotter configurations
// (*.pc3) of StandIn.PlotDevice.PlottersFolder; the plot-style tables are the *.ctb and *.stb files
// of its PlotStylesFolder. Every device offers the ISO A0 to A4 sheets with no unprintable margin.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Linq;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.PlottingServices;
using StandIn;

/// <summary>An element of a plot-config array: the pointer of its record, padded to the native size.</summary>
internal unsafe partial struct AcPlPlotConfigInfo { private long m_record, m_pad; }

/// <summary>The native plot-config array: its element buffer first, as the enumerator reads it.</summary>
internal unsafe partial struct _Reallocator { private long m_buffer; private int m_count, m_capacity; }

/// <summary>The native device type, numbered as PlottingServices.DeviceType.</summary>
internal enum DeviceType { kUninitialized = -1, kSystemPrinter = 0, kPC3File = 1, kOneOffConfig = 2 }

namespace Autodesk.AutoCAD.PlottingServices
{
    internal static unsafe partial class Interop
    {
        internal sealed class ConfigRecord
        {
            internal string Name, FullPath;
            internal DeviceType Type;
            internal bool ToFile;

            internal ConfigRecord Copy() => (ConfigRecord)MemberwiseClone();
        }

        private static List<ConfigRecord> s_devices;
        private static readonly Dictionary<string, StringCollection> s_styles = new Dictionary<string, StringCollection>();
        private static ConfigRecord s_currentConfig;

        internal static ConfigRecord Config(void* config) => Native.Get<ConfigRecord>(config);

        private static List<ConfigRecord> Devices()
        {
            if (s_devices != null)
                return s_devices;
            s_devices = new List<ConfigRecord> { new ConfigRecord { Name = "None", Type = DeviceType.OneOffConfig } };
            foreach (string printer in System.Drawing.Printing.PrinterSettings.InstalledPrinters)
                s_devices.Add(new ConfigRecord { Name = printer, Type = DeviceType.SystemPrinter });
            if (Directory.Exists(PlotDevice.PlottersFolder))
                foreach (string file in Directory.GetFiles(PlotDevice.PlottersFolder, "*.pc3").OrderBy(f => f, StringComparer.OrdinalIgnoreCase))
                    s_devices.Add(new ConfigRecord { Name = Path.GetFileName(file), FullPath = file, Type = DeviceType.PC3File });
            return s_devices;
        }

        /// <summary>A copy of the named device's configuration, or a one-off configuration of that name.</summary>
        internal static ConfigRecord FindConfig(string name) =>
            Devices().FirstOrDefault(d => string.Equals(d.Name, name, StringComparison.OrdinalIgnoreCase))?.Copy()
            ?? new ConfigRecord { Name = name, Type = DeviceType.OneOffConfig };

        internal static _Reallocator* AcPlPlotConfigManager_GetDevices()
        {
            void* array = NewArray();
            foreach (ConfigRecord device in Devices())
                Append(array, device.Copy());
            return (_Reallocator*)array;
        }

        internal static AcPlPlotConfig* AcPlPlotConfigManager_GetCurrentConfig() =>
            (AcPlPlotConfig*)Native.ToPointer(s_currentConfig ?? (s_currentConfig = Devices()[0].Copy()));

        internal static AcPlPlotConfig* AcPlPlotConfigManager_SetCurrentConfig(string deviceName)
        {
            if (!Devices().Any(d => string.Equals(d.Name, deviceName, StringComparison.OrdinalIgnoreCase)))
                throw new Runtime.Exception(Runtime.ErrorStatus.InvalidInput, "No plot device named " + deviceName);
            s_currentConfig = FindConfig(deviceName);
            return (AcPlPlotConfig*)Native.ToPointer(s_currentConfig);
        }

        internal static void AcPlPlotConfigManager_RefreshList(RefreshCode code)
        {
            if (code == RefreshCode.All || code == RefreshCode.RefreshStyleList)
                s_styles.Clear();
            if (code != RefreshCode.RefreshStyleList)
                s_devices = null;
        }

        /// <summary>The plot-style tables of one kind (".ctb" or ".stb") by file name.</summary>
        internal static StringCollection AcPlPlotConfigManager_GetStyles(string extension)
        {
            if (!s_styles.TryGetValue(extension, out StringCollection styles))
            {
                s_styles[extension] = styles = new StringCollection();
                if (Directory.Exists(PlotDevice.PlotStylesFolder))
                    styles.AddRange(Directory.GetFiles(PlotDevice.PlotStylesFolder, "*" + extension)
                        .Select(Path.GetFileName).OrderBy(f => f, StringComparer.OrdinalIgnoreCase).ToArray());
            }
            return styles;
        }

        /// <summary>
        /// Any device other than the one named None, including a .pc3 file plotter, allows plotting
        /// to file here. PlotToFileCapability.MustPlotToFile is never returned, though the product
        /// gives it for a file-only device such as a DWF or PDF plotter configuration.
        /// </summary>
        internal static PlotToFileCapability AcPlPlotConfig_GetPlotToFileCapability(void* config) =>
            Config(config).Name == "None" ? PlotToFileCapability.NoPlotToFile : PlotToFileCapability.PlotToFileAllowed;

        /// <summary>ISO A0 to A4 in millimetres, landscape, each sheet half of the one before.</summary>
        private static IEnumerable<(string Name, double Width, double Height)> Media()
        {
            double width = 1189, height = 841;
            for (int i = 0; i <= 4; i++, (width, height) = (height, Math.Floor(width / 2)))
                yield return (string.Format(CultureInfo.InvariantCulture, "ISO_A{0}_({1:F2}_x_{2:F2}_MM)", i, width, height), width, height);
        }

        internal static StringCollection AcPlPlotConfig_GetMediaNames()
        {
            StringCollection names = new StringCollection();
            names.AddRange(Media().Select(m => m.Name).ToArray());
            return names;
        }

        internal static string AcPlPlotConfig_GetLocalMediaName(string canonicalName) => canonicalName.Replace('_', ' ');

        internal static MediaBounds AcPlPlotConfig_GetMediaBounds(string canonicalName)
        {
            foreach (var media in Media())
                if (media.Name == canonicalName)
                    return new MediaBounds(new Point2d(media.Width, media.Height), new Point2d(0, 0), new Point2d(media.Width, media.Height));
            throw new Runtime.Exception(Runtime.ErrorStatus.InvalidInput, "No paper size named " + canonicalName);
        }
    }

    public sealed partial class PlotConfigInfo
    {
        private static unsafe AcPlPlotConfigInfo* acplNewPlotConfigInfo() => (AcPlPlotConfigInfo*)Interop.NewSlot(null, new Interop.ConfigRecord());
        private static unsafe char* acplPlotConfigInfoGetFullPath(AcPlPlotConfigInfo* p) => Interop.Text(Interop.Slot<Interop.ConfigRecord>(p).FullPath);
        private static unsafe char* acplPlotConfigInfoGetDeviceName(AcPlPlotConfigInfo* p) => Interop.Text(Interop.Slot<Interop.ConfigRecord>(p).Name);
        private static unsafe global::DeviceType acplPlotConfigInfoGetDeviceType(AcPlPlotConfigInfo* p) => (global::DeviceType)Interop.Slot<Interop.ConfigRecord>(p).Type;
        private static unsafe void acplPlotConfigInfoSetDeviceType(AcPlPlotConfigInfo* p, global::DeviceType type) => Interop.Slot<Interop.ConfigRecord>(p).Type = (DeviceType)type;
        private static unsafe void acplPlotConfigInfoCopy(AcPlPlotConfigInfo* target, AcPlPlotConfigInfo* source) => Interop.NewSlot(target, Interop.Slot<Interop.ConfigRecord>(source).Copy());
    }
}
