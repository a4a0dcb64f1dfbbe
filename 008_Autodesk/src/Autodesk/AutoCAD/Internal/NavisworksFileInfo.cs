/*
 * File metadata with size, an optional modification time and a revision id. hasModificationTime
 * says whether modificationTime is meaningful. The default leaves it false with a zero-tick
 * DateTime. The copy constructor copies each field and throws if given null.
 */
using System;

namespace Autodesk.AutoCAD.Internal;

public class NavisworksFileInfo
{
	public ulong fileSize;

	public bool hasModificationTime;

	public DateTime modificationTime;

	public string revisionId;

	public NavisworksFileInfo(NavisworksFileInfo obj)
	{
		fileSize = obj.fileSize;
		hasModificationTime = obj.hasModificationTime;
		modificationTime = obj.modificationTime;
		revisionId = obj.revisionId;
	}

	public NavisworksFileInfo()
	{
		fileSize = 0ul;
		hasModificationTime = false;
		modificationTime = new DateTime(0L);
		revisionId = "";
	}
}
