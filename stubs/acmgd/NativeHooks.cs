// Stand-in for the native core's calls into 008's Module1 entry points. idf() and mkg() are the
// native start helpers that ManagedInit runs (idk() and mkj() their ends in ManagedTerm); here idf()
// joins the entry points to the stand-in core (StandIn.HostCore) where the native core would call
// them: the idle handlers between commands, the colour-theme and workspace events when COLORTHEME
// or WSCURRENT change, the commands whose native part opens a dialog through Module1
// (IMAGEATTACH and XATTACH through AcUnderlay.dll, BESETTINGS through AcAeNet.dll), and the native
// XCLIP and VPCLIP (NativeClipCommands.cs); it also registers Document as the managed wrapper of a
// native document, for RXObject.Create.
// The entry points that the native core calls on its own windows, ribbon, dialogs and reactors
// have no counterpart in the stand-in core; the reactor forwarders that receive and ignore an
// event (document manager, profiles, UCS, views) are not joined.
using Autodesk.AutoCAD.Runtime;
using StandIn;

internal unsafe partial class Module1
{
    private const string NativeCommandGroup = "ACMGD_NATIVE";

    internal static void idf()
    {
        HostCore.Idle += OnIdleHandler;
        HostCore.Idle += OnIdleBlockStreamHandler;
        HostCore.SystemVariableChanged += OnNativeSystemVariableChanged;
        HostCore.AddCommand(NativeCommandGroup, "IMAGEATTACH", null, CommandFlags.Modal, InvokeUnderlayImageAttach);
        HostCore.AddCommand(NativeCommandGroup, "XATTACH", null, CommandFlags.Modal, InvokeUnderlayXrefAttach);
        HostCore.AddCommand(NativeCommandGroup, "BESETTINGS", null, CommandFlags.Modal, InvokeBESettings);
        HostCore.AddCommand(NativeCommandGroup, "XCLIP", null, CommandFlags.Modal | CommandFlags.UsePickSet, XClipCommand);
        HostCore.AddCommand(NativeCommandGroup, "VPCLIP", null, CommandFlags.Modal | CommandFlags.UsePickSet, VPClipCommand);
        RXObject.RegisterWrapper(typeof(HostDocument), Autodesk.AutoCAD.ApplicationServices.Document.Create);
    }

    internal static void idk()
    {
        HostCore.Idle -= OnIdleHandler;
        HostCore.Idle -= OnIdleBlockStreamHandler;
        HostCore.SystemVariableChanged -= OnNativeSystemVariableChanged;
        HostCore.RemoveGroup(NativeCommandGroup);
    }

    internal static void mkg() { }

    internal static void mkj() { }

    private static void OnNativeSystemVariableChanged(string name)
    {
        if (string.Equals(name, "COLORTHEME", System.StringComparison.OrdinalIgnoreCase))
        {
            acmgdColorThemeChangedEvent();
        }
        else if (string.Equals(name, "WSCURRENT", System.StringComparison.OrdinalIgnoreCase))
        {
            // The stand-in has no customization file, so a workspace has no id of its own.
            fixed (char* workspace = System.Convert.ToString(HostCore.GetVariable(name)), id = "")
                acmgdFireWorkspaceRestoreEvent(workspace, id);
        }
    }
}
