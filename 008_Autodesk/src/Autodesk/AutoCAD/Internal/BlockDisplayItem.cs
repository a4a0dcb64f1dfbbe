using System.Runtime.InteropServices;
using System.Windows.Media;

namespace Autodesk.AutoCAD.Internal;

/// <summary>
/// A block, drawing or folder as the block palettes list it: where it comes from, its name, and
/// its thumbnail and tooltip image with the state of their making.
/// </summary>
public class BlockDisplayItem
{
	// Images are held as object so that loading this class does not load the imaging library.
	private object mImageSource;

	private object mToolTipImageSource;

	public BlockDisplayItem(string name, string url, ItemTypeEnum itemType)
	{
		Name = name;
		URL = url;
		ItemType = itemType;
		IsValid = true;
	}

	public string Name { get; private set; }

	/// <summary>
	/// The drawing (or folder) the item comes from.
	/// </summary>
	public string URL { get; private set; }

	public ItemTypeEnum ItemType { get; private set; }

	public BlockSnapshotInfo SnapshotInfo { get; set; }

	/// <summary>
	/// Identifies the item across two readings of the same list.
	/// </summary>
	public string Key => URL + "|" + Name;

	/// <summary>
	/// False once the item has left its list; its pending images are then not made.
	/// </summary>
	public bool IsValid
	{
		[return: MarshalAs(UnmanagedType.U1)]
		get;
		[param: MarshalAs(UnmanagedType.U1)]
		set;
	}

	public int ThumbnailSize { get; set; } = 64;

	public int ToolTipImageSize { get; set; } = 256;

	public ThumbnailGenerateState ThumbnailState { get; set; }

	public ThumbnailGenerateState ToolTipImageState { get; set; }

	/// <summary>
	/// The preview file of the item, or a note of its making ("Activity_Generating").
	/// </summary>
	public string PreviewImage { get; set; }

	public ImageSource ImageSource => (ImageSource)mImageSource;

	public ImageSource ToolTipImageSource => (ImageSource)mToolTipImageSource;

	public void setImageSource(ImageSource imageSource)
	{
		mImageSource = imageSource;
		ThumbnailState = ThumbnailGenerateState.kGenerated;
	}

	public void setToolTipImageSource(ImageSource imageSource)
	{
		mToolTipImageSource = imageSource;
		ToolTipImageState = ThumbnailGenerateState.kGenerated;
	}

	/// <summary>
	/// Same source, kind, preview and snapshot.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	public bool isEqualTo(BlockDisplayItem other)
	{
		return other != null && Key == other.Key && ItemType == other.ItemType && PreviewImage == other.PreviewImage
			&& SnapshotInfo?.snapshotUrl == other.SnapshotInfo?.snapshotUrl && SnapshotInfo?.targetBlockName == other.SnapshotInfo?.targetBlockName;
	}

	public void copyFrom(BlockDisplayItem other)
	{
		Name = other.Name;
		URL = other.URL;
		ItemType = other.ItemType;
		SnapshotInfo = other.SnapshotInfo;
		PreviewImage = other.PreviewImage;
		ThumbnailSize = other.ThumbnailSize;
		ToolTipImageSize = other.ToolTipImageSize;
	}

	/// <summary>
	/// Drops both images so they are made again.
	/// </summary>
	public void resetThumbnail()
	{
		mImageSource = null;
		mToolTipImageSource = null;
		ThumbnailState = ThumbnailGenerateState.kRaw;
		ToolTipImageState = ThumbnailGenerateState.kRaw;
	}
}
