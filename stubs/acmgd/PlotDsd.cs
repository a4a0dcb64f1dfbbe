// Stand-in for the native sheet lists behind 008's DsdData, DsdEntry and DsdEntryCollection: a
// DsdData is a record of key=value settings and a list of sheets, each sheet its own key=value
// record; a DSD file holds them as text, a [Job] section and one [Sheet:n] section per sheet.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Autodesk.AutoCAD.PlottingServices;
using StandIn;

/// <summary>The native sheet array: its entries first, as DsdEntryCollection's enumerator reads them.</summary>
internal unsafe partial struct AcPlDSDEntries
{
    internal AcPlDSDEntry* m_DsdEntries;
    internal int m_count, m_capacity;
}

/// <summary>A native sheet (16 bytes) holds the pointer of its record first.</summary>
internal unsafe partial struct AcPlDSDEntry
{
    internal enum SheetType { SingleDwf = 0, MultiDwf = 1, OriginalDevice = 2, SingleDwfx = 3, MultiDwfx = 4, SinglePdf = 5, MultiPdf = 6 }
}

internal static unsafe partial class NativeMethods
{
    internal static void CopyPlotDsdData(AcPlDSDData* target, AcPlDSDData* source) => Interop.AcPlDSDData_Copy(target, source);

    internal static void DestroyPlotDsdData(AcPlDSDData* data) => Native.Release((IntPtr)data);
}

namespace Autodesk.AutoCAD.PlottingServices
{
    internal static unsafe partial class Interop
    {
        internal sealed class DsdRecord
        {
            internal Dictionary<string, string> Job = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase) { ["NoOfCopies"] = "1" };
            internal List<Dictionary<string, string>> Sheets = new List<Dictionary<string, string>>();

            internal DsdRecord Copy() => new DsdRecord { Job = Clone(Job), Sheets = Sheets.Select(Clone).ToList() };
        }

        private static Dictionary<string, string> Clone(Dictionary<string, string> values) => new Dictionary<string, string>(values, StringComparer.OrdinalIgnoreCase);

        private static Dictionary<string, string> Values(AcPlDSDData* data) => Native.Get<DsdRecord>(data).Job;

        private static Dictionary<string, string> Values(AcPlDSDEntry* entry) => Slot<Dictionary<string, string>>(entry);

        private static char* Get(Dictionary<string, string> values, string key) => Text(values.TryGetValue(key, out string value) ? value : null);

        private static void Set(Dictionary<string, string> values, string key, object value) => values[key] = Convert.ToString(value, CultureInfo.InvariantCulture);

        private static uint UInt(Dictionary<string, string> values, string key) => values.TryGetValue(key, out string value) && uint.TryParse(value, out uint n) ? n : 0;

        private static bool Bool(Dictionary<string, string> values, string key) => values.TryGetValue(key, out string value) && bool.TryParse(value, out bool b) && b;

        internal static AcPlDSDData* AcPlDSDData_Create() => (AcPlDSDData*)Native.ToPointer(new DsdRecord());
        internal static void AcPlDSDData_Copy(AcPlDSDData* target, AcPlDSDData* source)
        {
            DsdRecord copy = Native.Get<DsdRecord>(source).Copy(), record = Native.Get<DsdRecord>(target);
            record.Job = copy.Job;
            record.Sheets = copy.Sheets;
        }

        internal static char* AcPlDSDData_GetProjectPath(AcPlDSDData* d) => Get(Values(d), "ProjectPath");
        internal static void AcPlDSDData_SetProjectPath(AcPlDSDData* d, string value) => Set(Values(d), "ProjectPath", value);
        internal static char* AcPlDSDData_GetDestinationName(AcPlDSDData* d) => Get(Values(d), "DestinationName");
        internal static void AcPlDSDData_SetDestinationName(AcPlDSDData* d, string value) => Set(Values(d), "DestinationName", value);
        internal static char* AcPlDSDData_GetPassword(AcPlDSDData* d) => Get(Values(d), "Password");
        internal static void AcPlDSDData_SetPassword(AcPlDSDData* d, string value) => Set(Values(d), "Password", value);
        internal static char* AcPlDSDData_GetSheetSetName(AcPlDSDData* d) => Get(Values(d), "SheetSetName");
        internal static void AcPlDSDData_SetSheetSetName(AcPlDSDData* d, string value) => Set(Values(d), "SheetSetName", value);
        internal static char* AcPlDSDData_GetSelectionSetName(AcPlDSDData* d) => Get(Values(d), "SelectionSetName");
        internal static void AcPlDSDData_SetSelectionSetName(AcPlDSDData* d, string value) => Set(Values(d), "SelectionSetName", value);
        internal static char* AcPlDSDData_GetCategoryName(AcPlDSDData* d) => Get(Values(d), "CategoryName");
        internal static void AcPlDSDData_SetCategoryName(AcPlDSDData* d, string value) => Set(Values(d), "CategoryName", value);
        internal static char* AcPlDSDData_GetLogFilePath(AcPlDSDData* d) => Get(Values(d), "LogFilePath");
        internal static void AcPlDSDData_SetLogFilePath(AcPlDSDData* d, string value) => Set(Values(d), "LogFilePath", value);
        internal static AcPlDSDEntry.SheetType AcPlDSDData_GetSheetType(AcPlDSDData* d) =>
            Values(d).TryGetValue("SheetType", out string value) && Enum.TryParse(value, out AcPlDSDEntry.SheetType type) ? type : AcPlDSDEntry.SheetType.SingleDwf;
        internal static void AcPlDSDData_SetSheetType(AcPlDSDData* d, AcPlDSDEntry.SheetType value) => Set(Values(d), "SheetType", value);
        internal static uint AcPlDSDData_GetMajorVersion(AcPlDSDData* d) => UInt(Values(d), "MajorVersion");
        internal static void AcPlDSDData_SetMajorVersion(AcPlDSDData* d, uint value) => Set(Values(d), "MajorVersion", value);
        internal static uint AcPlDSDData_GetMinorVersion(AcPlDSDData* d) => UInt(Values(d), "MinorVersion");
        internal static void AcPlDSDData_SetMinorVersion(AcPlDSDData* d, uint value) => Set(Values(d), "MinorVersion", value);
        internal static uint AcPlDSDData_GetNoOfCopies(AcPlDSDData* d) => UInt(Values(d), "NoOfCopies");
        internal static void AcPlDSDData_SetNoOfCopies(AcPlDSDData* d, uint value) => Set(Values(d), "NoOfCopies", value);
        internal static bool AcPlDSDData_GetIsSheetSet(AcPlDSDData* d) => Bool(Values(d), "IsSheetSet");
        internal static void AcPlDSDData_SetIsSheetSet(AcPlDSDData* d, bool value) => Set(Values(d), "IsSheetSet", value);
        internal static bool AcPlDSDData_GetIsHomogeneous(AcPlDSDData* d) => Bool(Values(d), "IsHomogeneous");
        internal static void AcPlDSDData_SetIsHomogeneous(AcPlDSDData* d, bool value) => Set(Values(d), "IsHomogeneous", value);
        internal static bool AcPlDSDData_GetPlotStampOn(AcPlDSDData* d) => Bool(Values(d), "PlotStampOn");
        internal static void AcPlDSDData_SetPlotStampOn(AcPlDSDData* d, bool value) => Set(Values(d), "PlotStampOn", value);
        internal static bool AcPlDSDData_GetPromptForDwfName(AcPlDSDData* d) => Bool(Values(d), "PromptForDwfName");
        internal static void AcPlDSDData_SetPromptForDwfName(AcPlDSDData* d, bool value) => Set(Values(d), "PromptForDwfName", value);
        internal static bool AcPlDSDData_GetDwf3dOption(AcPlDSDData* d, string name) => Bool(Values(d), name);
        internal static void AcPlDSDData_SetDwf3dOption(AcPlDSDData* d, string name, bool value) => Set(Values(d), name, value);

        internal static AcPlDSDEntries* AcPlDSDData_GetDsdEntryCollection(AcPlDSDData* d)
        {
            AcPlDSDEntries* entries = AcPlDSDEntries_Create();
            foreach (Dictionary<string, string> sheet in Native.Get<DsdRecord>(d).Sheets)
                Append(entries, Clone(sheet));
            return entries;
        }

        internal static void AcPlDSDData_SetDsdEntryCollection(AcPlDSDData* d, AcPlDSDEntries* entries) =>
            Native.Get<DsdRecord>(d).Sheets = Enumerable.Range(0, entries->m_count).Select(i => Clone(Values(entries->m_DsdEntries + i))).ToList();

        internal static void AcPlDSDData_WriteDsd(AcPlDSDData* d, string fileName)
        {
            DsdRecord record = Native.Get<DsdRecord>(d);
            StringBuilder text = new StringBuilder("[Job]\r\n");
            foreach (KeyValuePair<string, string> value in record.Job)
                text.Append(value.Key).Append('=').Append(value.Value).Append("\r\n");
            for (int i = 0; i < record.Sheets.Count; i++)
            {
                text.Append("[Sheet:").Append(i + 1).Append("]\r\n");
                foreach (KeyValuePair<string, string> value in record.Sheets[i])
                    text.Append(value.Key).Append('=').Append(value.Value).Append("\r\n");
            }
            File.WriteAllText(fileName, text.ToString(), Encoding.UTF8);
        }

        /// <summary>
        /// Only sections that start with "[Sheet" become sheets, and every other section's keys go
        /// into the one job record. A DSD written by the product uses sections such as
        /// [DWF6Version], [DWF6Sheet:…] and [Target], so here it yields no sheets and a merged job
        /// record.
        /// </summary>
        internal static void AcPlDSDData_ReadDsd(AcPlDSDData* d, string fileName)
        {
            DsdRecord record = Native.Get<DsdRecord>(d);
            record.Job.Clear();
            record.Sheets.Clear();
            Dictionary<string, string> section = null;
            foreach (string line in File.ReadAllLines(fileName).Select(l => l.Trim()))
            {
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    section = line.StartsWith("[Sheet", StringComparison.OrdinalIgnoreCase) ? new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase) : record.Job;
                    if (section != record.Job)
                        record.Sheets.Add(section);
                }
                else if (section != null && line.IndexOf('=') > 0)
                    section[line.Substring(0, line.IndexOf('=')).Trim()] = line.Substring(line.IndexOf('=') + 1);
            }
        }

        internal static AcPlDSDEntry* AcPlDSDEntry_Create() => (AcPlDSDEntry*)NewSlot(null, new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase));
        internal static void AcPlDSDEntry_Copy(AcPlDSDEntry* target, AcPlDSDEntry* source) => NewSlot(target, Clone(Values(source)));
        internal static char* AcPlDSDEntry_GetDwgName(AcPlDSDEntry* e) => Get(Values(e), "DwgName");
        internal static void AcPlDSDEntry_SetDwgName(AcPlDSDEntry* e, string value) => Set(Values(e), "DwgName", value);
        internal static char* AcPlDSDEntry_GetLayout(AcPlDSDEntry* e) => Get(Values(e), "Layout");
        internal static void AcPlDSDEntry_SetLayout(AcPlDSDEntry* e, string value) => Set(Values(e), "Layout", value);
        internal static char* AcPlDSDEntry_GetTitle(AcPlDSDEntry* e) => Get(Values(e), "Title");
        internal static void AcPlDSDEntry_SetTitle(AcPlDSDEntry* e, string value) => Set(Values(e), "Title", value);
        internal static char* AcPlDSDEntry_GetNps(AcPlDSDEntry* e) => Get(Values(e), "Nps");
        internal static void AcPlDSDEntry_SetNps(AcPlDSDEntry* e, string value) => Set(Values(e), "Nps", value);
        internal static char* AcPlDSDEntry_GetNpsSourceDwg(AcPlDSDEntry* e) => Get(Values(e), "NpsSourceDwg");
        internal static void AcPlDSDEntry_SetNpsSourceDwg(AcPlDSDEntry* e, string value) => Set(Values(e), "NpsSourceDwg", value);

        internal static AcPlDSDEntries* AcPlDSDEntries_Create() => (AcPlDSDEntries*)NewArray();
        internal static int AcPlDSDEntries_Add(AcPlDSDEntries* entries, AcPlDSDEntry* entry) => Append(entries, Clone(Values(entry)));
    }
}
