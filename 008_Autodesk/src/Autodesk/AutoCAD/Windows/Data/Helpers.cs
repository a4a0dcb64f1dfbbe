/*
 * Managed wrappers over native command-line objects: the auto-complete and auto-correct lists take
 * a native list pointer from their DisposableWrapper base and hand out CommandLineItem wrappers
 * around raw native item pointers. Each list and item member fetches the native pointer, calls a
 * Helpers function on it, then calls GC.KeepAlive so the wrapper stays reachable until the native
 * call returns. The static service classes pass auto-correct flags and dim-style sample setup
 * straight to Helpers. Native images become WPF ImageSource objects by way of a temporary GDI
 * bitmap.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.Windows.Data
{
    /// <summary>
    /// Command history read only entity
    /// </summary>
    public class CommandHistory
    {
        private string m_sCommand;
        internal CommandHistory(string commandLine) { m_sCommand = commandLine; }
        ///<summary>
        /// Command Name
        ///</summary>    
        public string Command { get{return m_sCommand;} }
    }
    [Wrapper("AcApCommandLineItem")]
    public class CommandLineItem
    {
        private unsafe AcApCommandLineItem* m_pItem;
        internal unsafe CommandLineItem(AcApCommandLineItem* pItem) { m_pItem = pItem; }
        /// <summary>
        /// Reference counting is left to the caller: neither the constructor nor the list indexers
        /// call AddRef, so matching each AddRef with a Release is up to whoever holds the item.
        /// </summary>
        public unsafe void AddRef() { Helpers.CommandLineItem_AddRef(m_pItem);  GC.KeepAlive(this); }
        public unsafe void Release() { Helpers.CommandLineItem_Release(m_pItem);  GC.KeepAlive(this); }
    }
    [Wrapper("AcApAutoCompleteList")]
    public sealed class AutoCompleteList : DisposableWrapper
    {
        internal unsafe AcApAutoCompleteList* GetImpObj() { IntPtr ptr = UnmanagedObject;  void* obj = ptr.ToPointer();  GC.KeepAlive(this);  return (AcApAutoCompleteList*)obj; }
        unsafe public int Length{ get { int retVal = Helpers.AutoCompleteList_GetCount(GetImpObj());  GC.KeepAlive(this);  return retVal; } }
        unsafe public CommandLineItem this[int index] { get { 
            AcApAutoCompleteList* pImpObj = GetImpObj();
            // An out-of-range index, negative ones included, returns null instead of throwing;
            // with a count of 3, index 3 or -1 gives null while 0 to 2 wrap native items. The
            // count is read again on every access.
            if(index < Helpers.AutoCompleteList_GetCount(pImpObj) && index >=0)
            { AcApCommandLineItem* pRetVal = Helpers.AutoCompleteList_GetAt(pImpObj, index); GC.KeepAlive(this); return new CommandLineItem(pRetVal);}
            GC.KeepAlive(this); return null;
        }}
        unsafe public void Sort() {  Helpers.AutoCompleteList_Sort(GetImpObj());  GC.KeepAlive(this);  }
    }
    public class AutoCompleteToolTipService
    { 
        public AutoCompleteToolTipService() { }
    }
    [Wrapper("AcApAutoCorrectList")]
    public sealed class AutoCorrectList : DisposableWrapper
    { 
        internal unsafe AcApAutoCorrectList* GetImpObj() { IntPtr ptr = UnmanagedObject;  void* obj = ptr.ToPointer();  GC.KeepAlive(this);  return (AcApAutoCorrectList*)obj; }
        unsafe public int Length{ get { int retVal = Helpers.AutoCorrectList_GetCount(GetImpObj());  GC.KeepAlive(this);  return retVal; } }
        /// <summary>
        /// U1 marshaling returns the bool as a single byte.
        /// </summary>
        unsafe public bool HasClearWinner{ [return: MarshalAs(UnmanagedType.U1)] get { bool retVal = Helpers.AutoCorrectList_HasClearWinner(GetImpObj());  GC.KeepAlive(this);  return retVal; } }
        unsafe public CommandLineItem this[int index] { get {
            AcApAutoCorrectList* pImpObj = GetImpObj();
            // Same bounds rule as AutoCompleteList: any index outside 0 to count-1 gives null.
            if(index < Helpers.AutoCorrectList_GetCount(pImpObj) && index >=0)
            { AcApCommandLineItem* pRetVal = Helpers.AutoCorrectList_GetAt(pImpObj, index); GC.KeepAlive(this); return new CommandLineItem(pRetVal);}
            GC.KeepAlive(this); return null;
            }}
        unsafe public void Sort() {  Helpers.AutoCorrectList_Sort(GetImpObj());  GC.KeepAlive(this); }
    }
    public class AutoCorrectorService
    {
        public static void IsInputCommand([MarshalAs(UnmanagedType.U1)] bool isInput) { Helpers.SetIsInputCommand(isInput); }
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool IsAutoCorrectSupported() { return Helpers.acediIsAutoCorrectSupported(); }
    }
    public class CMLContentSearchPreviews
    {
        public static void CreateDimStySampleObjects()
        {
            Helpers.buildDimStyleSampleObjects();
        }
        public static void ClearDimStySampleObjects()
        {
            Helpers.clearDimStyleSampleObjects();
        }
        public unsafe static ImageSource ConvertImageToImageSource(Atil.Image* pImage)
        {
            if (pImage == null) { return null; }
            BitmapSource retVal = null;
            unsafe
            {
                // The helper yields a GDI bitmap handle, or null, in which case the method returns
                // null.
                HBITMAP__* hImg = Helpers.acedScaleImageWithGDIPlus(pImage, 0, 0, 0xFF000000u);
                if (hImg != null)
                {
                    IntPtr h = new IntPtr(hImg);
                    retVal = Imaging.CreateBitmapSourceFromHBitmap(h, IntPtr.Zero, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
                    // The BitmapSource holds its own copy of the pixels, so the GDI handle is
                    // deleted right away; skipping this leaks a GDI object on each call.
                    Helpers.DeleteObject(hImg);
                }
            }
            return retVal;
        }
    }
}
