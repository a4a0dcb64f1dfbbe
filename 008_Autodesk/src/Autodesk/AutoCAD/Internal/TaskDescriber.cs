/*
 * Base for thumbnail work descriptions: it wraps one display item and a local-server flag that
 * starts false. Subclasses decide which image, state and size of that item a task targets.
 */
using System.Windows.Media;

namespace Autodesk.AutoCAD.Internal;

public abstract class TaskDescriber
{
	protected BlockDisplayItem mDisplayItem;

	protected bool mUseLocalServer = false;

	public abstract void onTaskCompleted(ImageSource imageSource);

	public abstract ThumbnailGenerateState ThumbnailState { get; set; }

	public abstract int ThumbnailSize { get; }

	public abstract bool UseLocalServer { get; set; }

	public TaskDescriber(BlockDisplayItem displayItem)
	{
		mDisplayItem = displayItem;
		mUseLocalServer = false;
	}

	public BlockDisplayItem DisplayItem
	{
		get
		{
			return mDisplayItem;
		}
	}
}
