// Stand-in for the native core's loaded menu groups as 008's RibbonData and MenuGroupData read them:
// the enterprise customization file (system variable ENTERPRISEMENU) and the main one (MENUNAME)
// with its partial files, each read through the customization library; their menu macros; and the
// conversion of a macro's image for the ribbon.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Media.Imaging;
using Autodesk.AutoCAD.Customization;
using Autodesk.AutoCAD.Internal.Windows;
using StandIn;

internal sealed class MenuGroupStandIn
{
    internal MenuGroupTypeEnum Type;
    internal string Name, File;
    internal readonly List<MenuGroupStandIn> Partials = new List<MenuGroupStandIn>();
    internal readonly List<MenuMacro> Macros = new List<MenuMacro>();

    /// <summary>The customization file named by a system variable, with or without its extension.</summary>
    internal static string FileOf(string variable)
    {
        string name = HostCore.GetVariable(variable) as string;
        if (string.IsNullOrEmpty(name))
            return null;
        foreach (string file in new[] { name, name + ".cuix", name + ".cui" })
            if (System.IO.File.Exists(file))
                return Path.GetFullPath(file);
        return null;
    }

    internal static MenuGroupStandIn Read(MenuGroupTypeEnum type, string file)
    {
        CustomizationSection section = new CustomizationSection(file);
        MenuGroupStandIn group = new MenuGroupStandIn { Type = type, Name = section.MenuGroupName, File = file };
        foreach (MacroGroup macroGroup in section.MenuGroup.MacroGroups)
            foreach (MenuMacro macro in macroGroup.MenuMacros)
                group.Macros.Add(macro);
        if (type != MenuGroupTypeEnum.Partial)
            foreach (string partial in section.PartialCuiFiles)
                if (System.IO.File.Exists(partial))
                    group.Partials.Add(Read(MenuGroupTypeEnum.Partial, partial));
        return group;
    }

    /// <summary>The groups the host has loaded, enterprise first.</summary>
    internal static List<MenuGroupStandIn> Loaded()
    {
        List<MenuGroupStandIn> groups = new List<MenuGroupStandIn>();
        string enterprise = FileOf("ENTERPRISEMENU"), main = FileOf("MENUNAME");
        if (enterprise != null && enterprise != main)
            groups.Add(Read(MenuGroupTypeEnum.Enterprise, enterprise));
        if (main != null)
            groups.Add(Read(MenuGroupTypeEnum.Main, main));
        return groups;
    }
}

internal static unsafe partial class Module1
{
    /// <summary>A native menu-group record: it holds a handle of its stand-in, freed by lja before the record is deleted.</summary>
    private static AcMenuGroupData* NewMenuGroupData(MenuGroupStandIn group)
    {
        AcMenuGroupData* data = (AcMenuGroupData*)NativeMethods.OperatorNew(72);
        *(long*)data = GCHandle.ToIntPtr(GCHandle.Alloc(group)).ToInt64();
        return data;
    }

    private static MenuGroupStandIn GroupOf(AcMenuGroupData* data) => (MenuGroupStandIn)GCHandle.FromIntPtr(new IntPtr(*(long*)data)).Target;

    internal static AcMenuGroupData* acedGetMenuGroupData(int index)
    {
        List<MenuGroupStandIn> groups = MenuGroupStandIn.Loaded();
        return index < groups.Count ? NewMenuGroupData(groups[index]) : null;
    }

    internal static AcMenuGroupData* acedGetPartialMenuGroupData(AcMenuGroupData* group, int index)
    {
        List<MenuGroupStandIn> partials = GroupOf(group).Partials;
        return index < partials.Count ? NewMenuGroupData(partials[index]) : null;
    }

    internal static MenuGroupTypeEnum acedMenuGroupType(AcMenuGroupData* group) => GroupOf(group).Type;
    internal static string acedMenuGroupName(AcMenuGroupData* group) => GroupOf(group).Name;
    internal static string acedMenuGroupFile(AcMenuGroupData* group) => GroupOf(group).File;

    internal static void lja(AcMenuGroupData* group)
    {
        GCHandle.FromIntPtr(new IntPtr(*(long*)group)).Free();
        *(long*)group = 0;
    }

    internal static AcMenuMacroData* acedGetMenuMacroData(AcMenuGroupData* group, int index)
    {
        List<MenuMacro> macros = GroupOf(group).Macros;
        return index < macros.Count ? (AcMenuMacroData*)Native.ToPointer(macros[index]) : null;
    }

    internal static string acedMenuMacroId(AcMenuMacroData* macro) => Native.Get<MenuMacro>(macro).ElementID;

    /// <summary>A macro's small (0) or large image, when it names an image file; else null.</summary>
    internal static Gdiplus.Bitmap* nsw(AcMenuMacroData* macro, long index)
    {
        MenuMacro menuMacro = Native.Get<MenuMacro>(macro);
        string image = index == 0 ? menuMacro?.macro.SmallImage : menuMacro?.macro.LargeImage;
        return string.IsNullOrEmpty(image) || !System.IO.File.Exists(image) ? null : (Gdiplus.Bitmap*)Native.ToPointer(new System.Drawing.Bitmap(image));
    }

    internal static BitmapSource ConvertBitmap(Gdiplus.Bitmap* bitmap, AdUiIconSize size)
    {
        System.Drawing.Bitmap image = bitmap == null ? null : Native.Get<System.Drawing.Bitmap>(bitmap);
        if (image == null)
            return null;
        IntPtr hBitmap = image.GetHbitmap();
        return System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(hBitmap, IntPtr.Zero, System.Windows.Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
    }

    /// <summary>The stand-in host ships no extended-tooltip files.</summary>
    internal static string[] acedGetToolTipContentFiles() => new string[0];

    /// <summary>The workspace settings file of the current profile (system variable CPROFILE).</summary>
    internal static string acedGetProfileStorageFilename()
    {
        string profile = HostCore.GetVariable("CPROFILE") as string;
        return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "CadParts", "Profiles", string.IsNullOrEmpty(profile) ? "Unnamed Profile" : profile, "Profile.aws");
    }
}
