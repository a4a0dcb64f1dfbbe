using System;
using System.Collections.Generic;
using System.Windows.Media.Imaging;

namespace Autodesk.AutoCAD.Internal.Windows;

public partial class RibbonData
{
	/// <summary>
	/// The menu groups that the host has loaded (the enterprise group and the main group with its
	/// partial menus), read once and kept until the customization is loaded again. Null when the
	/// host cannot tell them.
	/// </summary>
	public unsafe static List<MenuGroupData> GetMenuGroups()
	{
		if (mMenuGroupDataItems == null)
		{
			mMenuGroupDataItems = new List<MenuGroupData>();
		}
		if (mMenuGroupDataItems.Count == 0)
		{
			AcMenuGroupData* group;
			for (int i = 0; (group = global::Module1.acedGetMenuGroupData(i)) != null; i++)
			{
				MenuGroupData data = new MenuGroupData(global::Module1.acedMenuGroupType(group), global::Module1.acedMenuGroupName(group), global::Module1.acedMenuGroupFile(group), group);
				AcMenuGroupData* partial;
				for (int j = 0; (partial = global::Module1.acedGetPartialMenuGroupData(group, j)) != null; j++)
				{
					data.PartialMenus.Add(new MenuGroupData(MenuGroupTypeEnum.Partial, global::Module1.acedMenuGroupName(partial), global::Module1.acedMenuGroupFile(partial), partial));
				}
				mMenuGroupDataItems.Add(data);
			}
		}
		return mMenuGroupDataItems;
	}

	/// <summary>
	/// Where the extended tooltips of ribbon commands are looked up.
	/// </summary>
	public static List<Uri> GetDefaultToolTipContentSources()
	{
		List<Uri> sources = new List<Uri>();
		foreach (string file in global::Module1.acedGetToolTipContentFiles())
		{
			sources.Add(new Uri(file));
		}
		return sources;
	}

	/// <summary>
	/// The file in which the current profile keeps the ribbon's workspace settings.
	/// </summary>
	public static string GetProfileStorageFilename()
	{
		return global::Module1.acedGetProfileStorageFilename();
	}
}

public partial class MenuGroupData
{
	/// <summary>
	/// The group's menu macros by element id, read from its customization file on first use.
	/// </summary>
	public unsafe Dictionary<string, RibbonMenuMacro> MenuMacros
	{
		get
		{
			if (mMenuMacros == null)
			{
				mMenuMacros = new Dictionary<string, RibbonMenuMacro>();
				AcMenuMacroData* macro;
				for (int i = 0; mpMenuGroupData != null && (macro = global::Module1.acedGetMenuMacroData(mpMenuGroupData, i)) != null; i++)
				{
					mMenuMacros[global::Module1.acedMenuMacroId(macro)] = new RibbonMenuMacro(macro);
				}
			}
			return mMenuMacros;
		}
	}
}
