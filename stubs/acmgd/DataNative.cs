// Stand-in for the native side of 008's Windows.Data (the ribbon's data bindings): the native data
// items and collections it holds pointers to, the reserved names of the drawing database, the
// resource strings it loads, the fonts it lists, the native functions a binding runs by name,
// and the command-line and block-library hosts. The native data-item manager is absent, so no
// native data item or member iterator is ever made here; the bindings' collections read the
// stand-in database instead.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Autodesk.AutoCAD.Windows.Data;
using StandIn;

namespace AcDb
{
    internal enum reservedStringEnumType { kByLayer, kByBlock, kDefault, kTitle, kHeader, kData }
}

namespace Atil
{
    public unsafe partial struct Image { }
}

// Namespaces that Windows.Data files import without using a type from them.
namespace Autodesk.AutoCAD.Utility { }
namespace Autodesk.AutoCAD.Internal.ExtensionMethods { }

internal unsafe partial struct AcDiDynamicObject { }
internal unsafe partial struct AcDiObjectReactor { }
internal unsafe partial struct AcDiObservableCollection { }
internal unsafe partial struct AcDiObservableEnumCollection { }
internal unsafe partial struct AcDataItem { }
internal unsafe partial struct IAcDiSelectionItemProvider { }
internal unsafe partial struct IAcRxEnumeration { }
internal unsafe partial struct AcRxMemberIterator { }
internal unsafe partial struct AcRxMemberQueryEngine { }
internal unsafe partial struct AcRxBoxedValue { }
internal unsafe partial struct AcApAutoCompleteItem { }
internal unsafe partial struct AcApAutoCompleteList { }
internal unsafe partial struct AcApAutoCorrectList { }
internal unsafe partial struct AcApCommandLineItem { }
internal unsafe partial struct FontObserver { }

internal unsafe partial class Module1
{
    private static readonly Dictionary<AcDb.reservedStringEnumType, IntPtr[]> s_reservedStrings = new Dictionary<AcDb.reservedStringEnumType, IntPtr[]>();

    /// <summary>A reserved name in its local (true) or global form, kept for the life of the program.</summary>
    internal static char* acdbGetReservedString(AcDb.reservedStringEnumType type, bool localized)
    {
        if (!s_reservedStrings.TryGetValue(type, out IntPtr[] forms))
        {
            string local = type.ToString().Substring(1);
            string global = type >= AcDb.reservedStringEnumType.kTitle ? "_" + local.ToUpperInvariant() : local;
            s_reservedStrings[type] = forms = new[] { Marshal.StringToHGlobalUni(global), Marshal.StringToHGlobalUni(local) };
        }
        return (char*)forms[localized ? 1 : 0];
    }

    internal static bool acdbIsReservedString(char* name, AcDb.reservedStringEnumType type) =>
        name != null && (string.Equals(new string(name), new string(acdbGetReservedString(type, true)), StringComparison.OrdinalIgnoreCase) ||
                         string.Equals(new string(name), new string(acdbGetReservedString(type, false)), StringComparison.OrdinalIgnoreCase));

    /// <summary>The installed TrueType fonts.</summary>
    internal static void LoadFonts(UIFontInfoCollection fonts)
    {
        using (var installed = new System.Drawing.Text.InstalledFontCollection())
        {
            foreach (System.Drawing.FontFamily family in installed.Families)
                fonts.Add(new UIFontInfo(family.Name, true));
        }
    }

    internal static int acedSetKeepPickfirstSelectionSet(bool keep) => 0;

    // Reference counts of command-line items, and the block library's host: nothing native to count or attach.
    internal static void grd(AcApAutoCompleteItem* item) { }
    internal static void grc(AcApAutoCompleteItem* item) { }
    internal static void* hvm() => null;
    internal static void hvr(void* host) { }
    internal static void hvs(void* host) { }
}

internal static unsafe partial class NativeMethods
{
    private static readonly Dictionary<uint, string> s_strings = new Dictionary<uint, string>
    {
        { 5987, "None" }, { 5988, "Bulleted" }, { 5989, "Numbered" }, { 5991, "Lettered, lower case" }, { 5992, "Lettered, upper case" },
        { 2589, "At least" }, { 2590, "Exactly" }, { 2591, "Multiple" }, { 4257, "Color" },
    };

    /// <summary>The native functions that a binding can run by name ("module|function").</summary>
    private static readonly Dictionary<string, Action> s_functions = new Dictionary<string, Action>(StringComparer.OrdinalIgnoreCase)
    {
        { "OnExitApp", () => HostCore.Queue("QUIT") },
    };

    internal static IntPtr hResDll => IntPtr.Zero;

    internal static string LoadStringW(IntPtr module, uint id) => s_strings.TryGetValue(id, out string text) ? text : "";

    internal static char* acdbGetReservedString(AcDb.reservedStringEnumType type, bool localized) => Module1.acdbGetReservedString(type, localized);

    private static string FunctionName(string name) => name.Substring(name.IndexOf('|') + 1);

    internal static bool acedHasNativeFunction(string name) => s_functions.ContainsKey(FunctionName(name));

    internal static void acedInvokeNativeFunction(string name)
    {
        if (s_functions.TryGetValue(FunctionName(name), out Action function))
            function();
    }

    internal static void acedSetViewportConfiguration(int configuration) { }
    internal static void RefreshDataBindings() { }
    internal static IntPtr GetBlockRecentHost() => IntPtr.Zero;
    internal static void AttachBlockRecent(IntPtr host) { }
    internal static void DetachBlockRecent(IntPtr host) { }
    internal static AcRxMemberQueryEngine* acrxMemberQueryEngineService() => null;
    internal static AcRxMemberIterator* acrxCreateMemberIterator(AcRxMemberQueryEngine* engine, AcRxObject* obj, void* filter) => null;
}

namespace Anonymous.Microsoft.AutoCAD.NativeApi
{
    internal static unsafe partial class NativeApi
    {
        internal static AcRxMemberIterator* AcDiDynamicObject_enumProperties(AcDiDynamicObject* item) => null;
    }
}

namespace Autodesk.AutoCAD.Windows.Data
{
    /// <summary>The command line's suggestion and correction lists and the dimension-style previews.</summary>
    internal static unsafe partial class Helpers
    {
        internal static void CommandLineItem_AddRef(AcApCommandLineItem* item) { }
        internal static void CommandLineItem_Release(AcApCommandLineItem* item) { }
        internal static int AutoCompleteList_GetCount(AcApAutoCompleteList* list) => 0;
        internal static AcApCommandLineItem* AutoCompleteList_GetAt(AcApAutoCompleteList* list, int index) => null;
        internal static void AutoCompleteList_Sort(AcApAutoCompleteList* list) { }
        internal static int AutoCorrectList_GetCount(AcApAutoCorrectList* list) => 0;
        internal static bool AutoCorrectList_HasClearWinner(AcApAutoCorrectList* list) => false;
        internal static AcApCommandLineItem* AutoCorrectList_GetAt(AcApAutoCorrectList* list, int index) => null;
        internal static void AutoCorrectList_Sort(AcApAutoCorrectList* list) { }
        internal static void SetIsInputCommand(bool isInput) { }
        internal static bool acediIsAutoCorrectSupported() => false;
        internal static void buildDimStyleSampleObjects() { }
        internal static void clearDimStyleSampleObjects() { }
        internal static HBITMAP__* acedScaleImageWithGDIPlus(Atil.Image* image, int width, int height, uint background) => null;
        internal static void DeleteObject(HBITMAP__* bitmap) { }
    }

    internal partial class NonCollectionProperty
    {
        // A native item's transparency: there are no native items to read or make here.
        private static unsafe object getTransparency(AcDiDynamicObject* item) => null;
        private static unsafe AcDiDynamicObject* getTransparency(object dataItem) => null;
    }

    internal partial class UIFontInfoCollection
    {
        private unsafe void opy()
        {
            mpReactor = null;
        }
    }
}
