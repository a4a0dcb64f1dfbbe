/*
 * Describes a task that targets a display item's tooltip image. Completion goes to
 * setToolTipImageSource. State and size map to ToolTipImageState and ToolTipImageSize.
 * UseLocalServer reads and writes the base flag.
 */
using System.Windows.Media;
using System.Runtime.InteropServices;

namespace Autodesk.AutoCAD.Internal;

public class TooltipTaskDescriber : TaskDescriber
{
	public TooltipTaskDescriber(BlockDisplayItem displayItem)
		: base(displayItem)
	{
	}

	public override void onTaskCompleted(ImageSource imageSource)
	{
		mDisplayItem.setToolTipImageSource(imageSource);
	}

	public override ThumbnailGenerateState ThumbnailState
	{
		get
		{
			return mDisplayItem.ToolTipImageState;
		}
		set
		{
			mDisplayItem.ToolTipImageState = value;
		}
	}

	public override int ThumbnailSize
	{
		get
		{
			return mDisplayItem.ToolTipImageSize;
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
