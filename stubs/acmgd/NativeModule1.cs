// Stand-in for the native functions that 008's Module1 files (and the other files directly in
// 008/src) call unqualified or as Module1.x / NativeMethods.x: the C runtime's checked copies and
// errno, the Win32 calls on windows and COM variants, the native string buffers, and the
// constructors, destructors and node helpers of the native containers and MFC classes. Those that
// do work hand on to the managed stand-ins (WinForms controls behind a window handle, unmanaged
// memory); the rest do the plain thing.
// An AcString of the stand-in is a block of unmanaged memory holding its zero-terminated UTF-16
// text; a CString (ATL.bh) holds a pointer to its text in its first 8 bytes.
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;

internal unsafe partial class Module1
{
    private static int* s_errno;
    private static bool s_macroRecorderLoaded;
    internal static IntPtr hThisDll;

    // ---- C runtime ----

    internal static int* _errno() => s_errno != null ? s_errno : (s_errno = (int*)Marshal.AllocHGlobal(sizeof(int)));

    /// <summary>
    /// Empty here, whereas the C runtime's default invalid-parameter handler ends the process; so
    /// the checked copies below only return their error code.
    /// </summary>
    internal static void _invalid_parameter_noinfo() { }

    internal static void* memmove(void* destination, void* source, ulong count)
    {
        byte* d = (byte*)destination, s = (byte*)source;
        if (d < s)
            for (ulong i = 0; i < count; i++) d[i] = s[i];
        else
            for (ulong i = count; i > 0; i--) d[i - 1] = s[i - 1];
        return destination;
    }

    /// <summary>memcpy_s/memmove_s: 0, or 22 for a null pointer, or 34 when the destination is too small.</summary>
    private static int CopyChecked(void* destination, ulong destinationSize, void* source, ulong sourceSize)
    {
        if (sourceSize == 0UL)
            return 0;
        // Gives the same codes as the C runtime's memcpy_s and memmove_s (EINVAL 22, ERANGE 34),
        // but unlike the runtime's memcpy_s it never clears the destination on an error and never
        // calls the invalid-parameter handler.
        int error = destination == null || source == null ? 22 : destinationSize < sourceSize ? 34 : 0;
        if (error != 0)
        {
            *_errno() = error;
            return error;
        }
        memmove(destination, source, sourceSize);
        return 0;
    }

    internal static int iuj(void* d, ulong dSize, void* s, ulong sSize) => CopyChecked(d, dSize, s, sSize);
    internal static int ixg(void* d, ulong dSize, void* s, ulong sSize) => CopyChecked(d, dSize, s, sSize);
    internal static int jab(void* d, ulong dSize, void* s, ulong sSize) => CopyChecked(d, dSize, s, sSize);
    internal static int jac(void* d, ulong dSize, void* s, ulong sSize) => CopyChecked(d, dSize, s, sSize);
    internal static int kjk(void* d, ulong dSize, void* s, ulong sSize) => CopyChecked(d, dSize, s, sSize);
    internal static int kmu(void* d, ulong dSize, void* s, ulong sSize) => CopyChecked(d, dSize, s, sSize);
    internal static int llh(void* d, ulong dSize, void* s, ulong sSize) => CopyChecked(d, dSize, s, sSize);
    internal static int lqi(void* d, ulong dSize, void* s, ulong sSize) => CopyChecked(d, dSize, s, sSize);
    internal static int lqj(void* d, ulong dSize, void* s, ulong sSize) => CopyChecked(d, dSize, s, sSize);

    /// <summary>
    /// A null source is not checked before its length is counted, unlike the runtime's wcscpy_s,
    /// which returns 22; on an error the destination's first character is not set to zero either.
    /// The size is in characters, so it is doubled to bytes: a size of 10 allows 9 characters plus
    /// the terminator.
    /// </summary>
    internal static int wcscpy_s(char* destination, ulong size, char* source)
    {
        ulong length = 0;
        while (source[length] != '\0')
            length++;
        return CopyChecked(destination, size * 2, source, (length + 1) * 2);
    }

    internal static double round(double value) => Math.Round(value, MidpointRounding.AwayFromZero);

    internal static void* AllocateNativeMemory(ulong size) => size > int.MaxValue ? null : @new(size);

    internal static void delete(void* p, ulong size) => delete(p);

    internal static void hah(void* p, ulong size) => delete(p);

    /// <summary>
    /// Exits with code 3 as abort does, but Environment.Exit raises ProcessExit and so runs the
    /// functions given to _atexit_m, which abort skips.
    /// </summary>
    internal static void abort() => Environment.Exit(3);

    /// <summary>The stand-in has no floating windows of its own to keep above a dialog.</summary>
    internal static void EnableFloatingWindowsHook(int enable) { }

    internal static int _atexit_m(delegate*<void> function)
    {
        // ProcessExit runs its handlers in the order they were added, while atexit runs functions
        // in reverse order of registration.
        AppDomain.CurrentDomain.ProcessExit += (sender, e) => function();
        return 0;
    }

    internal static void lmu() { }

    internal static void _com_issue_error(int hr) => throw new COMException(null, hr);

    // ---- Win32, COM and GDI+ ----

    internal static IntPtr GetMyModuleHandle() => Marshal.GetHINSTANCE(typeof(Module1).Module);

    internal static int DeleteFileW(char* fileName)
    {
        try
        {
            // File.Delete throws no exception for a file that does not exist, so this returns 1
            // there, whereas DeleteFileW fails and returns 0.
            File.Delete(new string(fileName));
            return 1;
        }
        catch (Exception)
        {
            return 0;
        }
    }

    private static Control ControlOf(HWND__* hWnd) => hWnd == null ? null : Control.FromHandle(new IntPtr(hWnd));

    private static HWND__* HandleOf(Control control) => control == null ? null : (HWND__*)control.Handle.ToPointer();

    /// <summary>GW_CHILD (5) gives the first child window; other relations are not kept.</summary>
    internal static HWND__* GetWindow(HWND__* hWnd, uint relation)
    {
        Control control = ControlOf(hWnd);
        return relation == 5U && control != null && control.Controls.Count > 0 ? HandleOf(control.Controls[0]) : null;
    }

    internal static HWND__* GetParent(HWND__* hWnd) => HandleOf(ControlOf(hWnd)?.Parent);

    internal static HWND__* GetFocus()
    {
        Control control = Form.ActiveForm;
        while (control is ContainerControl container && container.ActiveControl != null)
            control = container.ActiveControl;
        return HandleOf(control);
    }

    internal static int SetWindowPos(HWND__* hWnd, long insertAfter, int x, int y, int cx, int cy, uint flags)
    {
        Control control = ControlOf(hWnd);
        if (control == null)
            return 0;
        // insertAfter and the flags are ignored, so SWP_NOMOVE, SWP_NOSIZE and z-order changes
        // have no effect here, unlike in Win32.
        control.Bounds = new System.Drawing.Rectangle(x, y, cx, cy);
        return 1;
    }

    /// <summary>The stand-in windows answer no private messages.</summary>
    internal static long SendMessageW(HWND__* hWnd, uint message, ulong wParam, long lParam) => 0L;

    internal static void VariantInit(tagVARIANT* variant) => VariantClear(variant);

    internal static int VariantClear(tagVARIANT* variant)
    {
        // Only zeroes the 24 bytes, whereas Win32's VariantClear also frees a BSTR and releases an
        // interface the variant holds.
        for (int i = 0; i < 24; i++)
            ((byte*)variant)[i] = 0;
        return 0;
    }

    internal static int VariantCopy(tagVARIANT* target, tagVARIANT* source)
    {
        // A byte copy: the target is not cleared first, and neither a BSTR nor an interface in the
        // source is duplicated or AddRef'd, unlike Win32's VariantCopy.
        memmove(target, source, 24);
        return 0;
    }

    internal static void SysFreeString(long bstr)
    {
        if (bstr != 0L)
            Marshal.FreeBSTR(new IntPtr(bstr));
    }

    /// <summary>
    /// Reports success without freeing anything.
    /// </summary>
    internal static int GdipDeleteGraphics(long graphics) => 0;

    // ---- native strings ----

    internal static AcString* NewAcString(string text) => (AcString*)Marshal.StringToHGlobalUni(text ?? "");

    internal static char* GetAcStringBuffer(AcString* value) => (char*)value;

    internal static char* gsv(AcString* value) => (char*)value;

    internal static void DestroyAcString(AcString* value) => Marshal.FreeHGlobal(new IntPtr(value));

    internal static int hgf(AcString* left, char* right) => string.CompareOrdinal(new string(gsv(left)), new string(right));

    internal static char* GetCStringBuffer(ATL.bh* value) => *(char**)value;

    internal static void DestroyAllocator(std.gg* allocator) { }

    // ---- services of the native core that the stand-in doesn't have ----

    /// <summary>The stand-in host has no action recorder.</summary>
    internal static bool IsMacroRecorderAvailable() => false;

    internal static void* GetToolTipServiceInstance() => null;

    internal static void* GetStatusBarServiceInstance() => null;

    internal static void generateThumbnail() { }

    internal static void iht() { }
    internal static void ihu() { }
    internal static void mde(bool value) { }
    internal static void iop(WritableAcDbObject* dbObject) { }
    internal static void iom(AcScopeGuard* guard) { }
    internal static void mbo(AcBlockDragDropData* data) { }
    internal static void kif(IPEState* state) { }
    internal static void lta(ATL.bg* value) { }

    // The host dialog of a block properties table: the table pointer, then the property and the
    // result (two shorts) follow in its parameters.
    internal static AcApBlockPropertyTableDialogParams* kno(AcRxObject* value) => (AcApBlockPropertyTableDialogParams*)value;
    internal static AcDbBlockPropertiesTable* nfm(AcApBlockPropertyTableDialogParams* p) => *(AcDbBlockPropertiesTable**)p;
    internal static short nfl(AcApBlockPropertyTableDialogParams* p) => *(short*)((byte*)p + 8);
    internal static void nfk(AcApBlockPropertyTableDialogParams* p, short value) => *(short*)((byte*)p + 10) = value;
    internal static void* nfn() => null;
    internal static void nfo(AcApHostDialog* dialog, long result) { }

    internal static int lkc(lu* self, IUnknown* unknown)
    {
        *(long*)self = (long)unknown;
        return 0;
    }

    // ---- MFC classes: destructors and runtime-class and message-map lookups ----

    internal static CRuntimeClass* neu() => null;
    internal static CRuntimeClass* nrp() => null;
    internal static AFX_MSGMAP* kmz() => null;
    internal static AFX_MSGMAP* ljf() => null;
    internal static void mqq(CPtrArray* array) { }
    internal static void now(CMapPtrToPtr* map) { }
    internal static void mte(CWnd* window) { }
    internal static void nek(AcMgGroupControl* control) { }
    internal static void nlr(CAdUiComboBox* control) { }
    internal static void nlp(CAcUiLineWeightComboBox* control) { }
    internal static void nln(CAcUiTrueColorComboBoxEx* control) { }
    internal static void nqj(CAdUiQuickStartLink* control) { }
    internal static void ntp(CAdUiSearchBox* control) { }
    internal static void nxj(CAcLayoutTabCtrl* control) { }

    // ---- native containers: destructors, node deleters and head nodes ----

    internal static void ihh(ulong node) { }
    internal static void ihi(ulong node) { }
    internal static void irv(ulong node) { }
    internal static void iyq(ulong node) { }
    internal static void iyq(std.wl* container) { }
    internal static void ikr(std.sn* container) { }
    internal static void ink(std.tn* container, std.tp* allocator) { }
    internal static long inx(std.tp* allocator) => 0L;
    internal static void irj(std.ur* container, std.ut* allocator) { }
    internal static void irl(std.uo* container, std.uu* allocator) { }
    internal static void irr(std.ue* container) { }
    internal static void irs(std.uh* container) { }
    internal static void irt(std.ud* container) { }
    internal static void iru(std.uc* container) { }
    internal static void isk(ux* container) { }
    internal static long isx(std.uu* allocator) => 0L;
    internal static long isy(std.ut* allocator) => 0L;
    internal static std.un* itz(std.uu* allocator, long head, std.tz* value) => null;
    internal static std.tz* iub(std.tz* location, std.tz* source) => location;
    internal static void ium(vk* holder) { }
    internal static void iwa(std.mw* result, std._Exact_args_t tag, AcString* self, AcString* name, bool* flag1, bool* flag2, bool* flag3, AcString* text, bool* flag4, bool* flag5, bool* flag6) { }
    internal static void ixc(wc* container) { }
    internal static void iyk(std.wn* container, std.wp* result, std.wm* value) { }
    internal static long iyl(std.wn* container, ATL.bg* key) => 0L;
    internal static void iym(std.wx* container, std.wy* allocator) { }
    internal static void iza(std.wh* iterator) { }
    internal static void kev(void* root) { }
    internal static void kfv(void* root) { }
    internal static void kfw(void* root) { }
    internal static void khg(void* root) { }
    internal static long kvj(std.afn* map, AcPiPrompts** key) => 0L;
    internal static long kvl(std.afm* map, AcPiValues** key) => 0L;
    internal static long kvn(std.afj* map, AcPiValue** key) => 0L;
    internal static void kvk(std.aga* map, std.agd* allocator) { }
    internal static void kvm(std.afy* map, std.age* allocator) { }
    internal static void kvo(std.afw* map, std.agf* allocator) { }
    internal static void kwa(std.agc* map, std.agp* allocator) { }
    internal static void kwh(std.afr* container) { }
    internal static void kwi(std.afs* container) { }
    internal static void kwj(std.aft* container) { }
    internal static long kyt(std.agd* allocator) => 0L;
    internal static long kyu(std.age* allocator) => 0L;
    internal static long kyv(std.agf* allocator) => 0L;
    internal static long lal(std.agp* allocator) => 0L;
    internal static void lgo(ajh* holder) { }
    internal static void lgq(aji* holder) { }
    internal static void lif(akd* holder) { }
    internal static void jtw(zl* holder) { }
    internal static void lkh(std.akr* container, std.aku* allocator) { }
    internal static long lkr(std.aku* allocator) => 0L;
    internal static void lmd(std.ali* holder, ulong pointer) { }
    internal static void lme(std.alj* holder, ulong pointer) { }
    internal static void lny(amh* holder) { }
    internal static void lob(std.ami* container) { }
    internal static void lod(std.amk* container) { }
    internal static void loh(std.amf* container) { }
    internal static void los(amo* container) { }
}

/// <summary>The registry calls that ConfigurationSectionOnRegistry makes: an HKEY is a RegistryKey.</summary>
internal static unsafe partial class Module
{
    internal static HKEY__* HandleOf(Microsoft.Win32.RegistryKey key) => key == null ? null : (HKEY__*)StandIn.Native.ToPointer(key);

    internal static Microsoft.Win32.RegistryKey KeyOf(HKEY__* key) => StandIn.Native.Get<Microsoft.Win32.RegistryKey>(key);

    /// <summary>Opens, or unless readOnly creates, a key under HKEY_CURRENT_USER (0x80000001) or HKEY_LOCAL_MACHINE.</summary>
    internal static HKEY__* OpenKey(int hive, string path, bool readOnly)
    {
        Microsoft.Win32.RegistryKey root = hive == (int)Microsoft.Win32.RegistryHive.CurrentUser ? Microsoft.Win32.Registry.CurrentUser : Microsoft.Win32.Registry.LocalMachine;
        return HandleOf(readOnly ? root.OpenSubKey(path, false) : root.CreateSubKey(path));
    }

    internal static int RegCloseKey(HKEY__* key)
    {
        KeyOf(key)?.Close();
        StandIn.Native.Release(new IntPtr(key));
        return 0;
    }
}

internal static unsafe partial class NativeMethods
{
    /// <summary>The native wide string is opaque here: a copy copies its bytes.</summary>
    internal static void CopyWideString(AcDMMWideString* target, AcDMMWideString* source) => Module1.memmove(target, source, 24);
}
