using System;
using System.Collections.Generic;
using System.Globalization;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;

namespace Autodesk.AutoCAD.Internal;

public partial class ThumbnailGenerateTask
{
	/// <summary>
	/// A task to make the image that the describer names (thumbnail or tooltip) of its item.
	/// </summary>
	public unsafe ThumbnailGenerateTask(TaskDescriber taskDesc)
	{
		mTaskDesc = taskDesc;
		mCreateTime = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		m_pResumePreviewState = null;
	}

	/// <summary>
	/// Drops the native state of a preview that was interrupted to be resumed later.
	/// </summary>
	private unsafe void releaseResources()
	{
		global::Module1.acedDeletePreviewState(m_pResumePreviewState);
		m_pResumePreviewState = null;
	}
}

public partial class BlockStreamLocalServer
{
	/// <summary>
	/// Blocks of a drawing file are sent to the local preview server when the host uses one.
	/// </summary>
	public static bool useLocalServerForBlock(BlockDisplayItem displayItem)
	{
		return global::Module1.acedGetBlockStreamLocalServerUsage() != LocalServerUsage.kDisabled
			&& displayItem.ItemType != ItemTypeEnum.kFolder && !string.IsNullOrEmpty(displayItem.URL);
	}

	/// <summary>
	/// Requests are grouped by the drawing they read.
	/// </summary>
	public static string getDisplayItemKey(BlockDisplayItem displayItem)
	{
		return displayItem.URL;
	}

	public static mgBlockPreviewInfo displayItemToBlockPreviewInfo(BlockDisplayItem displayItem, bool bForTooltip)
	{
		if (string.IsNullOrEmpty(displayItem.URL))
		{
			return null;
		}
		int size = bForTooltip ? displayItem.ToolTipImageSize : displayItem.ThumbnailSize;
		return new mgBlockPreviewInfo
		{
			fileName = displayItem.URL,
			blockName = displayItem.ItemType == ItemTypeEnum.kDrawing ? "" : displayItem.Name,
			width = size,
			height = size,
			bForTooltip = bForTooltip,
			displayItem = displayItem
		};
	}
}

public partial class mgBlockPreviewInfo
{
	/// <summary>
	/// The request as a JSON object, for example {"fileName":"a.dwg","blockName":"B","width":64,...}.
	/// </summary>
	public string getBlockPreviewInfoJsonStr()
	{
		return string.Format(CultureInfo.InvariantCulture,
			"{{\"fileName\":\"{0}\",\"blockName\":\"{1}\",\"width\":{2},\"height\":{3},\"bkColorRed\":{4},\"bkColorGreen\":{5},\"bkColorBlue\":{6},\"useBlackForWhite\":{7},\"forTooltip\":{8}}}",
			Escape(fileName), Escape(blockName), width, height, bkColorRed, bkColorGreen, bkColorBlue,
			bUseBlackForWhite ? "true" : "false", bForTooltip ? "true" : "false");
	}

	private static string Escape(string text)
	{
		return (text ?? "").Replace("\\", "\\\\").Replace("\"", "\\\"");
	}
}

public partial class DbBlockImageCache
{
	/// <summary>
	/// The name under which a drawing's previews are kept: its document's name, as ikg() gives for
	/// the current one, or else its file name.
	/// </summary>
	private static string DbToFileName(Database db)
	{
		Document doc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.GetDocument(db);
		return doc != null ? doc.Name : db.Filename;
	}
}
