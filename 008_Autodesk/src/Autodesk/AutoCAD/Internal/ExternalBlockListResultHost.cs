/*
 * Holds a block collection and the last path passed to getBlocksFromExternalFile. That method only
 * creates an empty collection if none is set and records the path; it does not read the file.
 * getBlockListRequestFileInfo returns that path, which is "" until the first call.
 */
using System.Collections.ObjectModel;

namespace Autodesk.AutoCAD.Internal;

public class ExternalBlockListResultHost
{
	private string mFullPathName;

	private ObservableCollection<BlockDisplayItem> mDataSource;

	public void setBlockDataSource(ObservableCollection<BlockDisplayItem> dataSource)
	{
		mDataSource = dataSource;
	}

	public ObservableCollection<BlockDisplayItem> getBlockDataSource()
	{
		return mDataSource;
	}

	public ObservableCollection<BlockDisplayItem> getBlocksFromExternalFile(string fullPathName)
	{
		if (mDataSource == null)
		{
			mDataSource = new ObservableCollection<BlockDisplayItem>();
		}
		mFullPathName = fullPathName;
		return mDataSource;
	}

	public string getBlockListRequestFileInfo()
	{
		return mFullPathName;
	}

	public ExternalBlockListResultHost()
	{
		mFullPathName = "";
		mDataSource = null;
	}
}
