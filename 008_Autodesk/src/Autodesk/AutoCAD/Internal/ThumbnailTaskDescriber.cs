/*
 * Describes a task that targets a display item's main thumbnail. Completion stores the image with
 * setImageSource. State and size map to the item's ThumbnailState and ThumbnailSize.
 * UseLocalServer reads and writes the base flag.
 */
using System.Windows.Media;
using System.Runtime.InteropServices;

namespace Autodesk.AutoCAD.Internal;

public class ThumbnailTaskDescriber : TaskDescriber
{
	public ThumbnailTaskDescriber(BlockDisplayItem displayItem)
		: base(displayItem)
	{
	}

	public override void onTaskCompleted(ImageSource imageSource)
	{
		mDisplayItem.setImageSource(imageSource);
	}

	public override ThumbnailGenerateState ThumbnailState
	{
		get
		{
			return mDisplayItem.ThumbnailState;
		}
		set
		{
			mDisplayItem.ThumbnailState = value;
		}
	}

	public override int ThumbnailSize
	{
		get
		{
			return mDisplayItem.ThumbnailSize;
		}
	}

	public override bool UseLocalServer
	{
		[return: MarshalAs(UnmanagedType.U1)]
		get
		{
			return mUseLocalServer;
		}
		[param: MarshalAs(UnmanagedType.U1)]
		set
		{
			mUseLocalServer = value;
		}
	}
}
