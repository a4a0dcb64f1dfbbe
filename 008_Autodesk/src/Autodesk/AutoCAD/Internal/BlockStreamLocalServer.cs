/*
 * Collects block preview requests in a static list and turns them into JSON text or keyed groups.
 * pushBlockPreviewGenerationRequest appends a request. getRequestDict groups the list and then
 * empties it, so each pushed request is returned by at most one call. Both getRequstBlocksStr
 * overloads join per-item JSON with commas and wrap it in brackets.
 */
using System.Collections.Generic;
using System;
using System.IO;

namespace Autodesk.AutoCAD.Internal;

public partial class BlockStreamLocalServer
{
	/// <summary>
	/// Shared pending requests: the display item, whether it is for a tooltip, and a third flag
	/// that push always sets to false.
	/// </summary>
	private static List<Tuple<BlockDisplayItem, bool, bool>> mRequestDisplayItemList = new List<Tuple<BlockDisplayItem, bool, bool>>();

	public static string getRequstBlocksStr(List<Tuple<BlockDisplayItem, bool>> displayList)
	{
		List<string> jsonList = new List<string>();
		foreach (Tuple<BlockDisplayItem, bool> displayEntry in displayList)
		{
			// Items with a ThumbnailSize of zero are skipped, as are items whose converted preview
			// info is null.
			if (displayEntry.Item1.ThumbnailSize != 0)
			{
				mgBlockPreviewInfo info = displayItemToBlockPreviewInfo(displayEntry.Item1, displayEntry.Item2);
				if (info != null)
				{
					jsonList.Add(info.getBlockPreviewInfoJsonStr());
				}
			}
		}
		string result = string.Join(",", jsonList);
		// An empty join stays "" rather than becoming "[]"; two items with JSON a and b give
		// "[a,b]".
		if (!string.IsNullOrEmpty(result))
		{
			result = "[" + result + "]";
		}
		return result;
	}

	public static string getRequstBlocksStr(List<mgBlockPreviewInfo> infoList)
	{
		string result = "";
		foreach (mgBlockPreviewInfo info in infoList)
		{
			if (string.IsNullOrEmpty(result))
			{
				result = info.getBlockPreviewInfoJsonStr();
			}
			else
			{
				result += "," + info.getBlockPreviewInfoJsonStr();
			}
		}
		if (!string.IsNullOrEmpty(result))
		{
			result = "[" + result + "]";
		}
		return result;
	}

	public static Dictionary<string, List<Tuple<BlockDisplayItem, bool>>> getRequestDict()
	{
		Dictionary<string, List<Tuple<BlockDisplayItem, bool>>> dictionary = new Dictionary<string, List<Tuple<BlockDisplayItem, bool>>>();
		foreach (Tuple<BlockDisplayItem, bool, bool> mRequestDisplayItem in mRequestDisplayItemList)
		{
			string key = getDisplayItemKey(mRequestDisplayItem.Item1);
			// Entries with a null or empty key are left out of the groups, but the Clear below
			// still removes them from the pending list.
			if (!string.IsNullOrEmpty(key))
			{
				if (dictionary.ContainsKey(key))
				{
					dictionary[key].Add(new Tuple<BlockDisplayItem, bool>(mRequestDisplayItem.Item1, mRequestDisplayItem.Item2));
				}
				else
				{
					dictionary.Add(key, new List<Tuple<BlockDisplayItem, bool>>
					{
						new Tuple<BlockDisplayItem, bool>(mRequestDisplayItem.Item1, mRequestDisplayItem.Item2)
					});
				}
			}
		}
		mRequestDisplayItemList.Clear();
		return dictionary;
	}

	public static bool pushBlockPreviewGenerationRequest(BlockDisplayItem displayItem, bool bForToolTip)
	{
		// A non-tooltip request is refused when the item's preview path names an existing file.
		// Tooltip requests are always queued and mark the item as generating.
		if (!bForToolTip && !string.IsNullOrEmpty(displayItem.PreviewImage) && File.Exists(displayItem.PreviewImage))
		{
			return false;
		}
		displayItem.PreviewImage = "Activity_Generating";
		mRequestDisplayItemList.Add(new Tuple<BlockDisplayItem, bool, bool>(displayItem, bForToolTip, false));
		return true;
	}

	public BlockStreamLocalServer()
	{
	}
}
