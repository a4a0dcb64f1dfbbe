/*
 * Declares shared interop types for internal host features. The delegates cover string get/set,
 * commands, UI callbacks, onboarding and consent. The enums cover color themes, message boxes,
 * HTTP verbs, print quality, property-palette modes and status. The interfaces describe outside
 * services: cloud printing, live-preview lookup by name, and a file protocol registered per
 * scheme. Marshaling attributes fix how several of these values cross into native code.
 */
using System;
using System.Runtime.InteropServices;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.Runtime.Cpp;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.GraphicsInterface;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Colors;
using Autodesk.AutoCAD.Geometry;

namespace Autodesk.AutoCAD.Internal
{
    public delegate string getValueAsStringHandler();

    public delegate void setValueAsStringHandler(string val);

    /// <summary>
    /// Cdecl fixes the calling convention used when an instance becomes a native function pointer;
    /// that pointer stays valid only while the delegate instance is reachable from managed code, so
    /// whoever hands it out must keep a reference.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void CommandCallback();

    public delegate void ColorThemeChangedEventHandler(object sender, EventArgs e);

    public enum ColorThemeEnum
    {
        Dark = 0,
        Light = 1,
        User = 2
    }

    /// <summary>
    /// Same Cdecl rule as CommandCallback: keep the instance alive while native code may call it.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void UiCallback();

    /// <summary>
    /// Takes raw native pointers, so it can only be declared or invoked in an unsafe context, and
    /// both pointed-to objects must stay valid for the whole call.
    /// </summary>
    public unsafe delegate void GetTheAnswerDelegate(AcString* pngFilePath, AcBlockPreviewInfo* previewTaskInfo);

    [Flags]
    public enum CommandTypeFlags
    {
        // Flags only!

        NoneCmd = 0,
        CoreCmd = 0x00000001,
        ARXCmd = 0x00000002,
        LispCmd = 0x00000003,
        ActionMacroCmd = 0x00000004,
        SetvarCmd = 0x00000005
    }

    public enum MessageButtonEnum
    {
        kOK = 0,
        kOKCancel = 1,
        kYesNoCancel = 3,
        kYesNo = 4
    }

    public enum MessageIconEnum
    {
        kNone = 0,
        kError = 16,
        kWarning = 48,
        kInformation = 64
    }

    public enum MessageResultEnum
    {
        kNone = 0,
        kOK = 1,
        kCancel = 2,
        kYes = 6,
        kNo = 7
    }

    public enum HttpMethod
    {
        Get = 0,
        Post = 1,
        Head = 2,
        Put = 3,
        Delete = 4
    }

    public enum HPPrinterPlotQuality
    {
        Normal = 0,
        Fast = 1,
        Best = 2
    }

    public interface ICloudPrintingService
    {
        /// <summary>
        /// U1 marshals the result as a single byte rather than the default four-byte Boolean.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        bool ShowHPUserLoginDialog();

        HPPrinter[] ListHPPrinters();

        HPPrinterPlotResult PlotHPPrinter(string pdfFilePath, HPPrinter printer, HPPrinterPlotOption option);
    }

    /// <summary>
    /// Members start at 1, so default(PreviewControlType) is 0, which matches no named member.
    /// </summary>
    public enum PreviewControlType
    {
        RibbonItemControl = 1,
        PropertyPaletteControl = 2
    }

    public interface IPreviewContext
    {
        string Name { get; set; }

        string Description { get; set; }
    }

    public interface ILivePreviewControl : IPreviewContext
    {
        PreviewControlType ControlType { get; set; }

        string Rule { get; set; }

        short PreviewDelay { get; set; }
    }

    public interface ILivePreviewRule
    {
        bool IsPreviewAble
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get;
        }
    }

    public interface IPreviewContextProvider
    {
        ILivePreviewControl GetPreviewControl(string name);

        ILivePreviewRule GetPreviewRule(string name);
    }

    public enum NavisworksFileType
    {
        Aggregate = 0,
        Model = 1,
        Error = 2
    }

    public interface INavisworksFileProtocol
    {
        NavisworksFileInfo GetFileInfo(string filename);

        /// <summary>
        /// The returned handle is what ReadFile and CloseFile take: open first, then read, then
        /// close it when done.
        /// </summary>
        nint OpenFile(string filename);

        void CloseFile(nint filehandle);

        [return: MarshalAs(UnmanagedType.U1)]
        bool ReadFile(nint filehandle, ulong offset, ulong numbytes, byte[] bytes);

        /// <summary>
        /// Returns a classification of the file and passes further detail back through the ref
        /// string.
        /// </summary>
        NavisworksFileType GetAggregateInfo(string filename, ref string aggregateJson);
    }

    public interface INavisworksService
    {
        void RegisterFileProtocol(string scheme, INavisworksFileProtocol fileprotocol);
    }

    [Flags]
    public enum OPMModeFlags
    {
        Selection = 0x00000001,
        ZeroSelection = 0x00000002,
        FromCommand = 0x00000004,
        InvokeDialog = 0x00000008,
        HatchPattern = 0x00000010,
        /// <summary>
        /// Composite of two bits: 0x08 | 0x10 = 0x18, so (mode &amp; InvokeHatchDialog) ==
        /// InvokeHatchDialog holds only when both InvokeDialog and HatchPattern are set.
        /// </summary>
        InvokeHatchDialog = InvokeDialog | HatchPattern
    }

    public enum OPMStatus
    {
        OK = 0,
        InvalidProperty = 1,
        InvalidPropertyValue = 2,
        InvalidPropertyType = 3,
        InvalidPropertyCategory = 4,
        Failed = 5
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public delegate bool getOnBoardingCompletedHandler();

    public delegate void setOnBoardingCompletedHandler();

    public delegate MessageResultEnum outputMessageHandler(string message, string caption, MessageIconEnum icon, MessageButtonEnum buttons);

    public delegate int getConsentStatusHandler(int consentId);

    public delegate void setConsentStatusHandler(int consentStatus);

    public enum OnBoardingStateContextEnum
    {
        kRecent,
        kFavorites
    }

    public delegate string getBlockSyncFolderFromServerHandler(int context);
}
